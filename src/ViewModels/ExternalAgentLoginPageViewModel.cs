/*
 * Signs an external agent in through Logical.ExternalAgentSignIn, and the answer leads to one of
 * three paths. A first-time answer goes to FirstTimeLoginPage. A refusal shows the server's
 * message. A success stores the agent, flagged as external, and its auth token, sets
 * AppSettings.IsLoggedIn, and opens AgentWelcomePage as a new root with the agent's Id. IsPassword
 * and IsChecked drive the masking of the password field, and IsBusy blocks a second sign-in while
 * one is running.
 */
using System;
using PrideRel.Core.Utils;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Signs an external agent in with agent code, user name and password; a first sign-in sets the
    /// password first.
    /// </summary>
    public class ExternalAgentLoginPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private readonly IAgentRepository _agentRepository;
        private string _agentCode;
        private string _userName;
        private string _password;
        /// <summary>
        /// Starts true, so the password is masked until the box is checked.
        /// </summary>
        private bool _isPassword = true;
        private bool _isChecked;
        private bool _isBusy;
        private DelegateCommand _checkedCommand;
        private DelegateCommand _loginCommand;
        private DelegateCommand _feedbackCommand;

        public ExternalAgentLoginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical, IAgentRepository agentRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
            _agentRepository = agentRepository;
        }

        public string AgentCode
        {
            get => _agentCode;
            set => SetProperty(ref _agentCode, value);
        }

        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsPassword
        {
            get => _isPassword;
            set => SetProperty(ref _isPassword, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand(ExecuteLoginCommand));

        /// <summary>
        /// The show-password check box: a checked box shows the password in plain text.
        /// </summary>
        public DelegateCommand CheckedCommand => _checkedCommand ?? (_checkedCommand = new DelegateCommand(ExecuteCheckedCommand));

        public DelegateCommand FeedbackCommand => _feedbackCommand ?? (_feedbackCommand = new DelegateCommand(ExecuteFeedbackCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Signs in at the back office; an agent whose password was never set goes to set it.
        /// Otherwise, as LoginPage does, keeps the agent and its auth token and opens the welcome
        /// page. A refusal is shown and stores nothing.
        /// </summary>
        private async void ExecuteLoginCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var response = await _logical.ExternalAgentSignIn(new ExternalAgentRequest { AgentCode = AgentCode, UserName = UserName, Password = Password });
                // The first-time check comes before the success check, so a first-time answer goes
                // to set its password whatever IsSuccessful says. It also leaves IsLoggedIn unset.
                // response.Message is safe to read here because "== true" means the response is
                // not null.
                if (response?.IsFirstTimeLogin == true)
                {
                    await _pageDialogService.DisplayAlertAsync("Login", response.Message, "Ok");
                    await _navigationService.NavigateAsync("FirstTimeLoginPage");
                    return;
                }
                // If IsSuccessful is true, response is not null, so the short-circuit makes
                // reading response.Agent safe.
                if (response?.IsSuccessful != true || response.Agent == null)
                {
                    await _pageDialogService.DisplayAlertAsync("Login", response?.Message, "Ok");
                    return;
                }
                var agent = response.Agent;
                // The flag is set before saving so the stored agent carries it.
                // InstantPlanBookingPageViewModel reads IsExternalAgent to decide whether to load
                // DSAs.
                agent.IsExternalAgent = true;
                await _agentRepository.SaveAsync(agent);
                await _logical.InsertAgentAuthTokenIntoDB(new AgentAuth { AgentCode = agent.AgentCode, AuthToken = agent.AgentAuthToken });
                // Set only after both the agent and its token have been stored; an exception in
                // either store leaves it unset.
                AppSettings.IsLoggedIn = true;

                var navigationParameter = new NavigationParameters();
                // GeneralLogPageViewModel reads "AgentId" and parses its text as a Guid.
                navigationParameter.Add("AgentId", agent.Id);
                await _navigationService.NavigateAsync("/NavigationPage/AgentWelcomePage", navigationParameter);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Login", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ExecuteCheckedCommand()
        {
            // The mask is the inverse of the check box. For example, a checked box sets IsPassword
            // to false, so the password shows in plain text.
            IsPassword = !IsChecked;
        }

        private async void ExecuteFeedbackCommand()
        {
            await _navigationService.NavigateAsync("AgentFeedbackPage");
        }
    }
}
