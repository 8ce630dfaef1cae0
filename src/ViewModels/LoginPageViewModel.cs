/*
 * Signs an agent in against the back office and, on success, stores the agent and its auth token
 * locally. It then sets the signed-in flag that the loading page reads and opens the welcome page
 * as a new stack. Failures set ErrorMessage and HasError for the page instead of navigating. The
 * remaining commands toggle password masking and push the external sign-in or support pages.
 */
using System;
using PrideRel.Core.Utils;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    public class LoginPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly Logical _logical;
        private readonly IAgentRepository _agentRepository;
        private string _title = "Login";
        private string _userName;
        private string _password;
        /// <summary>
        /// Starts true, so the password is masked until the box is checked.
        /// </summary>
        private bool _isPassword = true;
        private bool _isChecked;
        private bool _isBusy;
        private string _errorMessage;
        private bool _hasError;
        private DelegateCommand _checkedCommand;
        private DelegateCommand _loginCommand;
        private DelegateCommand _externalLoginCommand;
        private DelegateCommand _feedbackCommand;

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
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

        /// <summary>The back office's refusal, shown in the page's error label.</summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        public bool HasError
        {
            get => _hasError;
            set => SetProperty(ref _hasError, value);
        }

        public DelegateCommand LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand(ExecuteLoginCommand));

        /// <summary>
        /// The show-password check box: a checked box shows the password in plain text.
        /// </summary>
        public DelegateCommand CheckedCommand => _checkedCommand ?? (_checkedCommand = new DelegateCommand(ExecuteCheckedCommand));

        /// <summary>Opens the external agents' sign-in.</summary>
        public DelegateCommand ExternalLoginCommand => _externalLoginCommand ?? (_externalLoginCommand = new DelegateCommand(ExecuteExternalLoginCommand));

        /// <summary>Opens app support, with no agent signed in.</summary>
        public DelegateCommand FeedbackCommand => _feedbackCommand ?? (_feedbackCommand = new DelegateCommand(ExecuteFeedbackCommand));

        public LoginPageViewModel(INavigationService navigationService, Logical logical, IAgentRepository agentRepository)
        {
            _navigationService = navigationService;
            _logical = logical;
            _agentRepository = agentRepository;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Signs the agent in, keeps the agent and its tokens on the device, records the auth token
        /// with the back office and opens the welcome page. A refusal stores nothing.
        /// </summary>
        private async void ExecuteLoginCommand()
        {
            // Ignores taps while a sign-in is already running, so only one request at a time goes
            // out from this page.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var response = await _logical.AgentSignIn(new AgentSignInRequest { UserName = UserName, Password = Password });
                // A null response, an unsuccessful one, or one without an agent all count as a
                // refusal; with a null response the message shown is null.
                if (response?.IsSuccessful != true || response.Agent == null)
                {
                    ErrorMessage = response?.Message;
                    HasError = true;
                    // The return still passes through finally, which clears the busy flag.
                    return;
                }
                // Cleared only once the sign-in succeeds, so an earlier error stays visible while
                // the request runs.
                HasError = false;
                var agent = response.Agent;
                // The agent is saved before the flag is set, so the loading page finds a stored
                // agent once it sees the flag on.
                await _agentRepository.SaveAsync(agent);
                await _logical.InsertAgentAuthTokenIntoDB(new AgentAuth { AgentCode = agent.AgentCode, AuthToken = agent.AgentAuthToken });
                // Set last: an exception from either save leaves it unchanged and shows the
                // exception's message instead.
                AppSettings.IsLoggedIn = true;

                var navigationParameter = new NavigationParameters();
                navigationParameter.Add("AgentId", agent.Id);
                // The absolute path replaces the stack, so Back does not return to the login page.
                await _navigationService.NavigateAsync("/NavigationPage/AgentWelcomePage", navigationParameter);
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                HasError = true;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private void ExecuteCheckedCommand()
        {
            // A checked box gives false, which shows the password in plain text; unchecking masks
            // it again.
            IsPassword = !IsChecked;
        }

        private async void ExecuteExternalLoginCommand()
        {
            // Relative navigation pushes onto the current stack, so Back returns here.
            await _navigationService.NavigateAsync("ExternalAgentLoginPage");
        }

        private async void ExecuteFeedbackCommand()
        {
            // Pushed the same way, with no agent id passed.
            await _navigationService.NavigateAsync("AgentFeedbackPage");
        }
    }
}
