/*
 * Signs a user in with one email address and password, trying the errander sign-in and then the
 * seeker sign-in. Both fields are checked before any call. The errander call runs first, and only
 * if it gives no account with an email address is the same request sent to the seeker call. The
 * account found is passed as a navigation parameter to its own page. IsBusy stops a second sign-in
 * from starting while one is running. Register and forgot-password only navigate or show a
 * message.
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
    /// Signs an errander or a seeker in with the email address and password: the errand service is
    /// asked for an errander first, then for a seeker, and the account found opens its profile page.
    /// </summary>
    public class ErranderSignInViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private string _emailAddress;
        private string _password;
        private bool _isBusy;
        private DelegateCommand _loginCommand;
        private DelegateCommand _registerCommand;
        private DelegateCommand _forgotPasswordCommand;

        public ErranderSignInViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand LoginCommand => _loginCommand ?? (_loginCommand = new DelegateCommand(ExecuteLoginCommand));

        public DelegateCommand RegisterCommand => _registerCommand ?? (_registerCommand = new DelegateCommand(ExecuteRegisterCommand));

        public DelegateCommand ForgotPasswordCommand => _forgotPasswordCommand ?? (_forgotPasswordCommand = new DelegateCommand(ExecuteForgotPasswordCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// A refused sign-in gives back an account without an email address, so the email address
        /// tells whether the errander, else the seeker, signed in.
        /// </summary>
        private async void ExecuteLoginCommand()
        {
            if (IsBusy)
                return;
            // Email is checked with IsNullOrWhiteSpace, but the password only with IsNullOrEmpty,
            // so a password of spaces passes. This check runs before IsBusy is set, so its return
            // needs no cleanup.
            if (string.IsNullOrWhiteSpace(EmailAddress) || string.IsNullOrEmpty(Password))
            {
                await _pageDialogService.DisplayAlertAsync("Sign In", "Enter your email address and password.", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // Only the email is trimmed; the password is sent exactly as typed. The same
                // request object is reused for the seeker call.
                var request = new ErranderSignInModel { EmailAddress = EmailAddress.Trim(), Password = Password };
                var navigationParameter = new NavigationParameters();
                var errander = await _logical.LoginErrander(request);
                if (!string.IsNullOrEmpty(errander?.EmailAddress))
                {
                    // "Errander" is the key ErranderEditProfilePageViewModel.OnNavigatedTo reads.
                    navigationParameter.Add("Errander", errander);
                    await _navigationService.NavigateAsync("ErranderEditProfilePage", navigationParameter);
                    return;
                }
                // Reached only when the errander answer was null or had no email address.
                var seeker = await _logical.LoginSeeker(request);
                if (!string.IsNullOrEmpty(seeker?.EmailAddress))
                {
                    navigationParameter.Add("Seeker", seeker);
                    await _navigationService.NavigateAsync("SeekerProfile", navigationParameter);
                    return;
                }
                // Both calls returned no account with an email address.
                await _pageDialogService.DisplayAlertAsync("Sign In", "Invalid email address or password.", "Ok");
            }
            catch (Exception ex)
            {
                // If the errander call throws, the seeker call is not tried.
                await _pageDialogService.DisplayAlertAsync("Sign In", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ExecuteRegisterCommand()
        {
            // This command has no IsBusy guard.
            await _navigationService.NavigateAsync("RegistrationPage");
        }

        /// <summary>The errand service has no password reset call: the user is told how to get one.</summary>
        private async void ExecuteForgotPasswordCommand()
        {
            await _pageDialogService.DisplayAlertAsync("Forgot Password", "To reset your password, contact the errand service's support with the email address you registered.", "Ok");
        }
    }
}
