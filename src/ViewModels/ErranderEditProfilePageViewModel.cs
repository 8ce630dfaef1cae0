/*
 * Backs the errander's profile edit page. OnNavigatedTo copies the errander passed under the
 * "Errander" navigation key into the bindable fields, and the page edits those fields. The save
 * command builds a new Errander from them and sends it through Logical.UpdateErrander. The picture
 * command reads a camera photo into memory and shows it. Both commands share IsBusy, so a tap
 * while either is running is ignored.
 */
using System;
using System.IO;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Media;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Shows the signed-in errander's account, lets the errander change it and the picture, and saves
    /// it with the errand service.
    /// A password typed in the password field replaces the old one.
    /// </summary>
    public class ErranderEditProfilePageViewModel : BindableBase, INavigationAware
    {
        private readonly IPageDialogService _pageDialogService;
        private readonly IMediaService _mediaService;
        private readonly Logical _logical;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        private string _emailAddress;
        private string _phoneNumber;
        /// <summary>
        /// Holds today's date until OnNavigatedTo fills it from the errander.
        /// </summary>
        private DateTime _dateOfBirth = DateTime.Today;
        private string _homeAddress;
        private string _state;
        private string _bvn;
        private string _password;
        /// <summary>
        /// Set only from a camera photo in ExecuteChangePictureCommand.
        /// </summary>
        private ImageSource _prospectProfilePicture;
        /// <summary>
        /// Shared guard for both commands. Each command sets it before its first await and clears
        /// it in finally, so an early return or an exception still frees the page.
        /// </summary>
        private bool _isBusy;
        private DelegateCommand _changePictureCommand;
        private DelegateCommand _saveCommand;

        public ErranderEditProfilePageViewModel(IPageDialogService pageDialogService, IMediaService mediaService, Logical logical)
        {
            _pageDialogService = pageDialogService;
            _mediaService = mediaService;
            _logical = logical;
        }

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string MiddleName
        {
            get => _middleName;
            set => SetProperty(ref _middleName, value);
        }

        public string LastName
        {
            get => _lastName;
            set => SetProperty(ref _lastName, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        public DateTime DateOfBirth
        {
            get => _dateOfBirth;
            set => SetProperty(ref _dateOfBirth, value);
        }

        public string HomeAddress
        {
            get => _homeAddress;
            set => SetProperty(ref _homeAddress, value);
        }

        public string State
        {
            get => _state;
            set => SetProperty(ref _state, value);
        }

        public string BVN
        {
            get => _bvn;
            set => SetProperty(ref _bvn, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public ImageSource ProspectProfilePicture
        {
            get => _prospectProfilePicture;
            set => SetProperty(ref _prospectProfilePicture, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Each command is created on first read and the same instance is reused afterwards.
        /// </summary>
        public DelegateCommand ChangePictureCommand => _changePictureCommand ?? (_changePictureCommand = new DelegateCommand(ExecuteChangePictureCommand));

        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(ExecuteSaveCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Nothing is filled if the value under "Errander" is not an Errander, and that
            // includes null. Password is never copied, so the field stays empty until the user
            // types one.
            if (!(parameters["Errander"] is Errander errander))
                return;
            FirstName = errander.FirstName;
            MiddleName = errander.MiddleName;
            LastName = errander.LastName;
            EmailAddress = errander.EmailAddress;
            PhoneNumber = errander.PhoneNumber;
            DateOfBirth = errander.DateOfBirth;
            HomeAddress = errander.HomeAddress;
            State = errander.State;
            BVN = errander.BVN;
        }

        /// <summary>Takes a photo and shows it; no photo leaves the picture as it was.</summary>
        private async void ExecuteChangePictureCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // The using block disposes the camera stream. A null stream means no photo was
                // taken, and the return still runs finally, which clears IsBusy.
                using (var stream = await _mediaService.PickFromCamera())
                {
                    if (stream == null)
                        return;
                    // The photo is copied into a byte array once. The ImageSource factory can then
                    // build a fresh stream every time the image is read, even after the camera
                    // stream is disposed.
                    var picture = new MemoryStream();
                    await stream.CopyToAsync(picture);
                    var bytes = picture.ToArray();
                    ProspectProfilePicture = ImageSource.FromStream(() => new MemoryStream(bytes));
                }
            }
            catch (Exception ex)
            {
                // Any failure from the camera or the copy is shown as its exception message, and
                // the old picture stays.
                await _pageDialogService.DisplayAlertAsync("Picture", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Sends the account to the errand service, which finds it by its email address; an answer
        /// without an email address means it was not saved.
        /// </summary>
        private async void ExecuteSaveCommand()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // The new Errander is built from the current field values. Any Errander member not
                // listed here keeps its default value.
                var saved = await _logical.UpdateErrander(new Errander
                {
                    EmailAddress = EmailAddress,
                    FirstName = FirstName,
                    MiddleName = MiddleName,
                    LastName = LastName,
                    PhoneNumber = PhoneNumber,
                    DateOfBirth = DateOfBirth,
                    HomeAddress = HomeAddress,
                    State = State,
                    BVN = BVN,
                    Password = Password,
                });
                // A null answer, or one without an email address, counts as not saved.
                if (string.IsNullOrEmpty(saved?.EmailAddress))
                {
                    await _pageDialogService.DisplayAlertAsync("Profile", "Your profile could not be saved.", "Ok");
                    return;
                }
                await _pageDialogService.DisplayAlertAsync("Profile", "Your profile has been saved.", "Ok");
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Profile", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
