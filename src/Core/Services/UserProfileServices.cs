/*
 * Keeps the user's name in a field that raises change notices. It creates one command on first
 * use, which shows that name in an alert with the sign-in state read from AppSettings. The dialog
 * service comes in through the constructor.
 */
using System.Windows.Input;
using PrideRel.Core.Utils;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services;

namespace PrideRel.Core.Services
{
    /// <summary>
    /// The signed-in user's name that the page frames show, and the command their name button runs.
    /// </summary>
    public class UserProfileServices : BindableBase, IUserProfileServices
    {
        private readonly IPageDialogService _pageDialogService;
        private string _fullName;
        private DelegateCommand _displayUserNameStatusCommand;

        public string FullName
        {
            get => _fullName;
            // SetProperty notifies only when the value differs, so bound frames refresh on a real
            // change.
            set => SetProperty(ref _fullName, value);
        }

        /// <summary>
        /// Created on the first read and then reused, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand DisplayUserNameStatusCommand => _displayUserNameStatusCommand ?? (_displayUserNameStatusCommand = new DelegateCommand(ExecuteDisplayUserNameStatusCommand));

        public UserProfileServices(IPageDialogService pageDialogService)
        {
            _pageDialogService = pageDialogService;
        }

        private async void ExecuteDisplayUserNameStatusCommand()
        {
            // IsLoggedIn is read at the moment of the tap, so the alert shows the stored state at
            // that time.
            await _pageDialogService.DisplayAlertAsync(FullName, AppSettings.IsLoggedIn ? "Logged in" : "Not logged in", "Ok");
        }
    }
}
