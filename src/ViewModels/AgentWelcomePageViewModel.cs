/*
 * Loads the agent named by the AgentId parameter, copies its contact and branch details into
 * bindable properties and shows its stored picture. ChangePictureCommand takes a camera photo,
 * stores its bytes on that same Agent object, saves the object through the repository and redraws
 * the image. ProceedCommand carries the loaded agent's id on to the home page in the shell.
 */
using System;
using System.IO;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.Services.Media;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Greets the signed-in agent with the details kept on the device and lets the agent change
    /// the picture.
    /// </summary>
    public class AgentWelcomePageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IAgentRepository _agentRepository;
        private readonly IMediaService _mediaService;
        /// <summary>
        /// Shared by all three flows: it is loaded on arrival, changed and saved by the picture
        /// command, and read for its id by ProceedCommand.
        /// </summary>
        private Agent _agent;
        private string _firstName;
        private string _emailAddress;
        private string _branch;
        private string _agentCode;
        private string _contactNumber;
        private string _location;
        private ImageSource _signaturePicture;
        private bool _isBusy;
        private DelegateCommand _changePictureCommand;
        private DelegateCommand _proceedCommand;

        public AgentWelcomePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IAgentRepository agentRepository, IMediaService mediaService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _agentRepository = agentRepository;
            _mediaService = mediaService;
        }

        public string FirstName
        {
            get => _firstName;
            set => SetProperty(ref _firstName, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public string Branch
        {
            get => _branch;
            set => SetProperty(ref _branch, value);
        }

        public string AgentCode
        {
            get => _agentCode;
            set => SetProperty(ref _agentCode, value);
        }

        public string ContactNumber
        {
            get => _contactNumber;
            set => SetProperty(ref _contactNumber, value);
        }

        public string Location
        {
            get => _location;
            set => SetProperty(ref _location, value);
        }

        public ImageSource SignaturePicture
        {
            get => _signaturePicture;
            set => SetProperty(ref _signaturePicture, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public DelegateCommand ChangePictureCommand => _changePictureCommand ?? (_changePictureCommand = new DelegateCommand(ExecuteChangePictureCommand));

        /// <summary>Opens the agent's home page in the shell.</summary>
        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without a parsable id any previously loaded agent is kept; if none was loaded, the
            // method returns and the page stays blank.
            if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
            {
                _agent = await _agentRepository.GetAgentByAgentId(agentId);
            }
            if (_agent == null)
                return;

            FirstName = _agent.FirstName;
            EmailAddress = _agent.EmailAddress;
            Branch = _agent.Branch;
            AgentCode = _agent.AgentCode;
            ContactNumber = _agent.ContactNumber;
            Location = _agent.Location;
            ShowPicture();
        }

        /// <summary>
        /// Takes a photo, keeps it on the agent and shows it. No photo leaves the picture as it was.
        /// </summary>
        private async void ExecuteChangePictureCommand()
        {
            // Ignored while a photo is being saved or before an agent exists, since the bytes are
            // stored on that agent.
            if (IsBusy || _agent == null)
                return;
            IsBusy = true;
            try
            {
                using (var stream = await _mediaService.PickFromCamera())
                {
                    // A null stream means no photo was taken; returning inside try still runs
                    // finally, so IsBusy is reset and the stored picture is left unchanged.
                    if (stream == null)
                        return;
                    // The camera stream is copied whole into memory because the agent keeps its
                    // picture as a byte array.
                    var picture = new MemoryStream();
                    await stream.CopyToAsync(picture);
                    _agent.Picture = picture.ToArray();
                }
                // Saving happens after the camera stream is disposed; if the save throws, the new
                // bytes stay on the in-memory agent, the error alert is shown and the image is not
                // redrawn.
                await _agentRepository.UpdateAsync(_agent);
                ShowPicture();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Picture", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ExecuteProceedCommand()
        {
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("AgentId", _agent.Id);
            // The scheme-prefixed absolute path makes Prism rebuild the navigation stack, so the
            // welcome page is not kept behind the shell.
            await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/BaseNavigationPage", navigationParameter);
        }

        private void ShowPicture()
        {
            // Copied into a local so the stream factory below keeps the bytes present now, even if
            // the agent's picture is replaced later.
            var picture = _agent.Picture;
            // The factory creates a new MemoryStream on each call, so every read of the image gets
            // its own stream; with no picture the image is cleared.
            SignaturePicture = picture == null ? null : ImageSource.FromStream(() => new MemoryStream(picture));
        }
    }
}
