/*
 * Builds an AutoGo booking from three sources: the prospect record loaded on arrival, the vehicle
 * make, model and year selected through the inherited VehiclePageViewModel, and the registration,
 * chassis, engine, branch, start date and licence file entered on the page. Arrival loads the
 * prospect, plan and agent from their ids, copies the prospect's details into the form, then loads
 * vehicle makes and branch names. BuyAutoGoCommand checks the required fields and sends one
 * request to Logical. On success it writes the policy number and premium onto the plan, saves it
 * and opens AutoGoSumPage with the vehicle details.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Plugin.FilePicker;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Books AutoGo cover for a prospect: the prospect's details, the vehicle, the branch, the
    /// start date and the driver's licence; the back office prices and issues the policy, which
    /// the plan keeps, and the booking is shown on AutoGoSumPage.
    /// </summary>
    public class AutoGoBookingPageViewModel : VehiclePageViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlanRepository;
        private readonly IAgentRepository _agentRepository;
        private Prospect _prospect;
        private ProductPlan _plan;
        private Agent _agent;
        /// <summary>
        /// Raw bytes of the picked licence; null means none is chosen, which blocks booking.
        /// FileLabel holds its file name, and the two are set and cleared together.
        /// </summary>
        private byte[] _file;

        private string _firstName;
        private string _lastName;
        private string _otherName;
        private string _phoneNumber;
        private string _email;
        private string _gender;
        private string _dateofBirth;
        /// <summary>
        /// -1 is the picker index for no selection, so a new form starts with no state chosen.
        /// </summary>
        private int _state = -1;
        private string _address;
        private string _registrationNumber;
        private string _chassisNumber;
        private string _engineNumber;
        private List<string> _branches;
        private string _selectedBranch;
        /// <summary>
        /// Defaults to today, which is also the earliest date the page allows through Date.
        /// </summary>
        private DateTime _startDate = DateTime.Today;
        private string _fileLabel;
        private DelegateCommand _pickFileCommand;
        private DelegateCommand _fileDeleteCommand;
        private DelegateCommand _buyAutoGoCommand;

        public AutoGoBookingPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical,
            IProspectRepository prospectRepository, IProductPlansRepository productPlanRepository, IAgentRepository agentRepository)
            : base(logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _prospectRepository = prospectRepository;
            _productPlanRepository = productPlanRepository;
            _agentRepository = agentRepository;
        }

        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string OtherName { get => _otherName; set => SetProperty(ref _otherName, value); }
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }
        public string Gender { get => _gender; set => SetProperty(ref _gender, value); }
        public string DateofBirth { get => _dateofBirth; set => SetProperty(ref _dateofBirth, value); }
        /// <summary>The position of the chosen state in the page's list.</summary>
        public int State { get => _state; set => SetProperty(ref _state, value); }
        public string Address { get => _address; set => SetProperty(ref _address, value); }
        public string RegistrationNumber { get => _registrationNumber; set => SetProperty(ref _registrationNumber, value); }
        public string ChassisNumber { get => _chassisNumber; set => SetProperty(ref _chassisNumber, value); }
        public string EngineNumber { get => _engineNumber; set => SetProperty(ref _engineNumber, value); }
        public List<string> Branches { get => _branches; set => SetProperty(ref _branches, value); }
        public string SelectedBranch { get => _selectedBranch; set => SetProperty(ref _selectedBranch, value); }
        public DateTime StartDate { get => _startDate; set => SetProperty(ref _startDate, value); }
        /// <summary>Cover cannot start before today.</summary>
        public DateTime Date => DateTime.Today;
        public string FileLabel { get => _fileLabel; set => SetProperty(ref _fileLabel, value); }

        public DelegateCommand PickFileCommand => _pickFileCommand ?? (_pickFileCommand = new DelegateCommand(ExecutePickFileCommand));
        public DelegateCommand FileDeleteCommand => _fileDeleteCommand ?? (_fileDeleteCommand = new DelegateCommand(ExecuteFileDeleteCommand));
        public DelegateCommand BuyAutoGoCommand => _buyAutoGoCommand ?? (_buyAutoGoCommand = new DelegateCommand(ExecuteBuyAutoGoCommand));

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without a ProductPlanId nothing is loaded and the form keeps its current values.
            if (!parameters.ContainsKey("ProductPlanId")) return;
            IsBusy = true;
            try
            {
                if (Guid.TryParse(parameters["ProspectId"]?.ToString(), out var prospectId))
                    _prospect = await _prospectRepository.GetById(prospectId);
                if (Guid.TryParse(parameters["ProductPlanId"]?.ToString(), out var productPlanId))
                    _plan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);
                if (Guid.TryParse(parameters["AgentId"]?.ToString(), out var agentId))
                    _agent = await _agentRepository.GetAgentByAgentId(agentId);
                FirstName = _prospect.FirstName;
                LastName = _prospect.LastName;
                OtherName = _prospect.MiddleName;
                PhoneNumber = _prospect.MobileNumber;
                Email = _prospect.Email;
                // Gender 0 maps to Female and any other value maps to Male.
                Gender = _prospect.Gender == 0 ? "Female" : "Male";
                // Month first, for example the fifth of March in 1990 is written 03/05/1990.
                DateofBirth = _prospect.Birthdate.ToString("MM/dd/yyyy");
                Address = _prospect.Address;
                // The make, model and year selections that the booking reads belong to the base
                // class, which loads the makes here.
                await LoadVehicleMakes();
                var branches = await _logical.GetBranches(1);
                // Only branch names are kept, and the booking sends the chosen name rather than an
                // id; a null response leaves the list empty.
                Branches = (branches?.ReturnedObject ?? new List<ResultSample>()).Select(b => b.Name).ToList();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            // Placed after the catch rather than in a finally, so it still runs after a failed
            // load.
            IsBusy = false;
        }

        private async void ExecutePickFileCommand()
        {
            try
            {
                // A cancelled pick returns null and keeps any file already chosen.
                var file = await CrossFilePicker.Current.PickFile();
                if (file == null) return;
                // The whole file is held in memory and later sent as Base64, which is about a
                // third larger, so a 300 KB licence becomes about 400 KB in the request.
                _file = file.DataArray;
                FileLabel = file.FileName;
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", ex.Message, "Ok");
            }
        }

        private void ExecuteFileDeleteCommand()
        {
            _file = null;
            FileLabel = null;
        }

        private async void ExecuteBuyAutoGoCommand()
        {
            // Make, model, year, registration, chassis, engine and branch must be non-empty and a
            // licence must be picked; names, address and start date are not checked here.
            if (string.IsNullOrEmpty(SelectedVehicleMake) || string.IsNullOrEmpty(SelectedVehicleModel) || string.IsNullOrEmpty(SelectedYear)
                || string.IsNullOrEmpty(RegistrationNumber) || string.IsNullOrEmpty(ChassisNumber) || string.IsNullOrEmpty(EngineNumber)
                || string.IsNullOrEmpty(SelectedBranch) || _file == null)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", "Please fill in the vehicle details, the branch and upload the driver's license", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // AgentCode is null when no agent was loaded, and the request is still sent; the
                // start date goes year first, then two-digit month and day.
                var booking = await _logical.AutoGoBookingAsync(new AutoGoBookingRequest
                {
                    AgentCode = _agent?.AgentCode,
                    CustomerNumber = _prospect.CustomerNumber,
                    FullName = _prospect.FullName,
                    Email = _prospect.Email,
                    PhoneNumber = _prospect.MobileNumber,
                    VehicleMake = SelectedVehicleMake,
                    VehicleModel = SelectedVehicleModel,
                    VehicleYear = SelectedYear,
                    RegistrationNumber = RegistrationNumber,
                    ChassisNumber = ChassisNumber,
                    EngineNumber = EngineNumber,
                    Branch = SelectedBranch,
                    StartDate = StartDate.ToString("yyyy-MM-dd"),
                    DriversLicenseFileName = FileLabel,
                    DriversLicense = Convert.ToBase64String(_file)
                });
                // A null response and an unsuccessful one are handled alike, showing the server's
                // message when there is one. IsBusy is reset here because returning inside try
                // skips the reset at the end.
                if (booking == null || !booking.IsSuccessful)
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops!", booking?.Message ?? "The booking failed. Please try again", "Ok");
                    IsBusy = false;
                    return;
                }
                // The plan is marked as holding a policy, with the two policy flags set opposite
                // each other and the retry flag cleared; the premium is recorded as the amount
                // paid.
                _plan.PolicyId = booking.PolicyNumber;
                _plan.IsPolicyId = true;
                _plan.IsNotPolicyId = false;
                _plan.IsRetryBooking = false;
                _plan.AmountPaid = booking.Premium;
                // Saved before navigating because AutoGoSumPage reloads the plan by id and reads
                // PolicyId from the stored copy.
                await _productPlanRepository.UpdateAsync(_plan);

                var navigationParameter = new NavigationParameters();
                navigationParameter.Add("ProspectId", _prospect.Id);
                navigationParameter.Add("ProductPlanId", _plan.Id);
                navigationParameter.Add("AgentId", _agent?.Id);
                // One display string: year, then make, then model, separated by spaces.
                navigationParameter.Add("Vehicle", $"{SelectedYear} {SelectedVehicleMake} {SelectedVehicleModel}");
                navigationParameter.Add("RegistrationNumber", RegistrationNumber);
                // Passed as a DateTime, which the summary page reads back with GetValue<DateTime>.
                navigationParameter.Add("StartDate", StartDate);
                await _navigationService.NavigateAsync("AutoGoSumPage", navigationParameter);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", ex.Message, "Ok");
            }
            // Runs after successful navigation and after a caught exception, but not after the
            // early return on a failed booking.
            IsBusy = false;
        }
    }
}
