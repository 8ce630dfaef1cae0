/*
 * Runs a two-tab sign-up form whose fields bind straight into the Errander and Seeker objects held
 * here. Each tab's command sends its own object through Logical and passes only the echoed email
 * address on to Registered. The two commands share IsBusy, so only one request runs at a time
 * across both tabs. Registered turns that single string into a refusal alert, or into a
 * confirmation followed by navigation.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Signs up an errander (first tab) or a seeker (second tab) with the errand service, then goes
    /// back to sign-in. The service echoes the account it created; an answer without an email
    /// address means it refused, as it does for an email address already in use.
    /// </summary>
    public class RegistrationPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// Shown for every reply without an email address. Nothing else in the reply is read, so
        /// this fixed text is the only explanation the user gets.
        /// </summary>
        private const string Refused = "Registration failed. Enter a password and an email address that is not registered yet.";
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private bool _isBusy;
        private DelegateCommand _registerErranderCommand;
        private DelegateCommand _registerSeekerCommand;

        public RegistrationPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
        }

        /// <summary>
        /// The date of birth starts at today, so the bound field has a value. The same instance the
        /// form edits is the one sent to the service.
        /// </summary>
        public Errander Errander { get; } = new Errander { DateOfBirth = DateTime.Today };

        public Seeker Seeker { get; } = new Seeker();

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand RegisterErranderCommand => _registerErranderCommand ?? (_registerErranderCommand = new DelegateCommand(ExecuteRegisterErranderCommand));

        public DelegateCommand RegisterSeekerCommand => _registerSeekerCommand ?? (_registerSeekerCommand = new DelegateCommand(ExecuteRegisterSeekerCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
        }

        private async void ExecuteRegisterErranderCommand()
        {
            // A tap on either tab while a request runs is ignored.
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // A null reply and one without an email address both reach Registered as null or
                // empty, and both count as refused.
                var registered = await _logical.RegisterErrander(Errander);
                await Registered(registered?.EmailAddress);
            }
            catch (Exception ex)
            {
                // An exception shows its own message instead of the fixed refusal text.
                await _pageDialogService.DisplayAlertAsync("Register", ex.Message, "Ok");
            }
            finally
            {
                // This runs only after any alert is dismissed, so both commands stay blocked while
                // the alert is on screen.
                IsBusy = false;
            }
        }

        private async void ExecuteRegisterSeekerCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                var registered = await _logical.RegisterSeeker(Seeker);
                // Same outcome rules as the errander tab.
                await Registered(registered?.EmailAddress);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Register", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task Registered(string emailAddress)
        {
            if (string.IsNullOrEmpty(emailAddress))
            {
                await _pageDialogService.DisplayAlertAsync("Register", Refused, "Ok");
                return;
            }
            await _pageDialogService.DisplayAlertAsync("Register", $"{emailAddress} is registered. Sign in with it and your password.", "Ok");
            // The absolute path that starts with a slash replaces the navigation stack, so Back
            // does not return to the form.
            await _navigationService.NavigateAsync("/NavigationPage/ErranderSignIn");
        }
    }
}
