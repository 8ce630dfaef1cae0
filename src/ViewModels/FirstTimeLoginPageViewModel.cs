/*
 * Sets an external agent's password on the first sign-in. The two password fields must match
 * before anything is sent. Then AgentCode and Password go to
 * Logical.ExternalAgentFirstTimePassword and the server's message is shown. Only a response with
 * IsSuccessful true returns to ExternalAgentLoginPage as a new navigation root, where the agent
 * signs in with the new password. IsBusy keeps a second request from starting while one is
 * running.
 */
using System;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// An external agent's first sign-in: sets the password, which the agent then signs in with.
    /// </summary>
    public class FirstTimeLoginPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private string _agentCode;
        private string _password;
        private string _confirmPassword;
        private bool _isBusy;
        private DelegateCommand _loginCommand;

        public FirstTimeLoginPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
        }

        public string AgentCode
        {
            get => _agentCode;
            set => SetProperty(ref _agentCode, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand(ExecuteLoginCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        private async void ExecuteLoginCommand()
        {
            if (IsBusy)
                return;
            // This is an ordinal comparison, so two null fields pass and reach the server. The
            // check runs before IsBusy is set, so its return needs no cleanup.
            if (Password != ConfirmPassword)
            {
                await _pageDialogService.DisplayAlertAsync("Password", "The passwords do not match.", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // Only Password is sent; ConfirmPassword serves just the match check above.
                var response = await _logical.ExternalAgentFirstTimePassword(new ExternalAgentRequest { AgentCode = AgentCode, Password = Password });
                await _pageDialogService.DisplayAlertAsync("Password", response?.Message, "Ok");
                // On failure the page stays so the agent can retry; the message has already been
                // shown.
                if (response?.IsSuccessful == true)
                    await _navigationService.NavigateAsync("/NavigationPage/ExternalAgentLoginPage");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Password", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
