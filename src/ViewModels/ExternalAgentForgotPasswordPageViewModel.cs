/*
 * Resets an external agent's password in two steps that share AgentCode. GetOTPCommand asks
 * ExternalAgentPasswordResetCode for a code and shows the server's message. ChangePasswordCommand
 * checks that the two new passwords match, then sends the agent code, the code typed in and the
 * new password to ExternalAgentChangePassword. Only a response with IsSuccessful true moves on,
 * opening the login page as a fresh navigation root. IsBusy keeps either call from starting while
 * one is running.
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
    /// An external agent's forgotten password: the back office mails a code, and the code with a
    /// new password changes it.
    /// </summary>
    public class ExternalAgentForgotPasswordPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private string _agentCode;
        /// <summary>
        /// The code the agent types in from the mail; it is sent only with the password change.
        /// </summary>
        private string _generatedCode;
        private string _newPassword;
        private string _confirmPassword;
        private bool _isBusy;
        private DelegateCommand _getOTPCommand;
        private DelegateCommand _changePasswordCommand;

        public ExternalAgentForgotPasswordPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical)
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

        public string GeneratedCode
        {
            get => _generatedCode;
            set => SetProperty(ref _generatedCode, value);
        }

        public string NewPassword
        {
            get => _newPassword;
            set => SetProperty(ref _newPassword, value);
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

        public DelegateCommand GetOTPCommand => _getOTPCommand ?? (_getOTPCommand = new DelegateCommand(ExecuteGetOTPCommand));

        public DelegateCommand ChangePasswordCommand => _changePasswordCommand ?? (_changePasswordCommand = new DelegateCommand(ExecuteChangePasswordCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        private async void ExecuteGetOTPCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var response = await _logical.ExternalAgentPasswordResetCode(new ExternalAgentRequest { AgentCode = AgentCode });
                // The alert shows the server's Message; a null response shows an alert with no
                // message.
                await _pageDialogService.DisplayAlertAsync("Reset Password", response?.Message, "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Reset Password", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ExecuteChangePasswordCommand()
        {
            if (IsBusy)
                return;
            // This is an ordinal string comparison, so two empty fields, both null, count as a
            // match and are passed on to the server. The check runs before IsBusy is set, so its
            // return needs no cleanup.
            if (NewPassword != ConfirmPassword)
            {
                await _pageDialogService.DisplayAlertAsync("Reset Password", "The passwords do not match.", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                var response = await _logical.ExternalAgentChangePassword(new ExternalAgentRequest { AgentCode = AgentCode, GeneratedCode = GeneratedCode, Password = NewPassword });
                await _pageDialogService.DisplayAlertAsync("Reset Password", response?.Message, "Ok");
                // A path starting with "/" resets the Prism navigation stack, so going back cannot
                // return to this page.
                if (response?.IsSuccessful == true)
                    await _navigationService.NavigateAsync("/NavigationPage/ExternalAgentLoginPage");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Reset Password", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
