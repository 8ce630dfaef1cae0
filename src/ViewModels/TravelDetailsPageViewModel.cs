/*
 * Collects the traveller details for a quoted travel policy and books it. OnNavigatedTo loads the
 * prospect, agent, product plan and travel product from the ids passed in, then
 * InitializeDefaultValues copies the prospect's details and works out how many extra travellers
 * are still owed. The add and edit commands move travellers between the entry fields and
 * AllTravellers, keeping MultipleTravellers and IsProceedable in step with that count. The proceed
 * command builds the booking from these fields and the travel product, and after a booking with a
 * policy number it requests the certificate, updates the product plan and resets navigation to the
 * product log.
 */
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// View model for the traveller details screen. It shows the prospect's details for the quoted
    /// travel product, takes the passport and the extra travellers the quote counted, books the
    /// policy, has its certificate mailed, and stores the policy id on the product plan.
    /// </summary>
    public class TravelDetailsPageViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// The repositories fetch the records named by the navigation ids. Only the product plan
        /// repository is written to, and only after a booking.
        /// </summary>
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlanRepository;
        private readonly IAgentRepository _agentRepository;
        private readonly ITravelProductRepository _travelProductRepository;
        private readonly Logical _logical;

        private bool _isBusy;
        private string _firstName;
        private string _lastName;
        private string _otherName;
        private string _dateOfBirth;
        private string _gender;
        private string _address;
        private string _emailAddress;
        private string _phoneNumber;
        private string _countryOfResidence;
        private string _bvn;
        private string _passportNumber;
        private string _purposeOfTrip;
        /// <summary>
        /// Starts as an empty list, so bindings have something to show before
        /// InitializeDefaultValues replaces it with the branch names.
        /// </summary>
        private List<string> _branches = new List<string>();
        private string _selectedBranch;
        private string _fileLabel;
        private bool _addButtonClicked;
        private bool _multipleTravellers;
        private bool _isProceedable;
        private string _groupFirstName;
        private string _groupLastName;
        /// <summary>
        /// Today is the reset value for the extra traveller's date of birth. It is restored after
        /// each add.
        /// </summary>
        private DateTime _groupDateOfBirth = DateTime.Today;
        private string _groupPassportNumber;
        /// <summary>
        /// Holds extra travellers only; the prospect is never in this list. That is why its count
        /// is compared directly with ExtraTravellersCount.
        /// </summary>
        private ObservableCollection<ExtraTravellers> _allTravellers = new ObservableCollection<ExtraTravellers>();

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        public string OtherName { get => _otherName; set => SetProperty(ref _otherName, value); }
        /// <summary>
        /// Display text only. The booking sends SelectedProspect.Birthdate instead, so an edit to
        /// this field does not reach the booking.
        /// </summary>
        public string DateOfBirth { get => _dateOfBirth; set => SetProperty(ref _dateOfBirth, value); }
        /// <summary>
        /// Filled from the travel product, not from the prospect record.
        /// </summary>
        public string Gender { get => _gender; set => SetProperty(ref _gender, value); }
        public string Address { get => _address; set => SetProperty(ref _address, value); }
        public string EmailAddress { get => _emailAddress; set => SetProperty(ref _emailAddress, value); }
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        public string CountryOfResidence { get => _countryOfResidence; set => SetProperty(ref _countryOfResidence, value); }
        public string BVN { get => _bvn; set => SetProperty(ref _bvn, value); }
        public string PassportNumber { get => _passportNumber; set => SetProperty(ref _passportNumber, value); }
        public string PurposeOfTrip { get => _purposeOfTrip; set => SetProperty(ref _purposeOfTrip, value); }
        public List<string> Branches { get => _branches; set => SetProperty(ref _branches, value); }
        /// <summary>
        /// Sent as the booking's branch exactly as it is, and it is null when no branch was chosen.
        /// </summary>
        public string SelectedBranch { get => _selectedBranch; set => SetProperty(ref _selectedBranch, value); }
        public string FileLabel { get => _fileLabel; set => SetProperty(ref _fileLabel, value); }

        /// <summary>Shows the extra traveller's fields and the list once Add Traveller is first tapped.</summary>
        public bool AddButtonClicked { get => _addButtonClicked; set => SetProperty(ref _addButtonClicked, value); }

        /// <summary>True while the quote counted more travellers than have been added.</summary>
        public bool MultipleTravellers { get => _multipleTravellers; set => SetProperty(ref _multipleTravellers, value); }

        /// <summary>True once every traveller the quote counted has been given.</summary>
        public bool IsProceedable { get => _isProceedable; set => SetProperty(ref _isProceedable, value); }

        /// <summary>
        /// The entry fields for one extra traveller at a time. They are cleared after each add and
        /// refilled by an edit.
        /// </summary>
        public string GroupFirstName { get => _groupFirstName; set => SetProperty(ref _groupFirstName, value); }
        public string GroupLastName { get => _groupLastName; set => SetProperty(ref _groupLastName, value); }
        public DateTime GroupDateOfBirth { get => _groupDateOfBirth; set => SetProperty(ref _groupDateOfBirth, value); }
        public string GroupPassportNumber { get => _groupPassportNumber; set => SetProperty(ref _groupPassportNumber, value); }
        public ObservableCollection<ExtraTravellers> AllTravellers { get => _allTravellers; set => SetProperty(ref _allTravellers, value); }

        /// <summary>
        /// Set only by a successful pick. Proceed requires it and base64-encodes its DataArray into
        /// the request.
        /// </summary>
        public FileData PassportFile { get; set; }
        /// <summary>
        /// These records are loaded in OnNavigatedTo. Each stays null when its id is absent or does
        /// not parse, and InitializeDefaultValues then throws inside that method's catch.
        /// </summary>
        public Prospect SelectedProspect { get; set; }
        public Agent LoggedAgent { get; set; }
        public ProductPlan ProductPlan { get; set; }
        public TravelProduct TravelProduct { get; set; }

        /// <summary>The number of travellers besides the prospect, as the quote counted them.</summary>
        public int ExtraTravellersCount { get; set; }

        /// <summary>
        /// Each command is created on first read and cached in a field declared at the end of the
        /// class.
        /// </summary>
        public DelegateCommand PickFileCommand => _pickFileCommand ?? (_pickFileCommand = new DelegateCommand(ExecutePickFileCommand));

        public DelegateCommand AddTravellerCommand => _addTravellerCommand ?? (_addTravellerCommand = new DelegateCommand(ExecuteAddTravellerCommand));

        /// <summary>
        /// The string parameter is matched against each traveller's FullName.
        /// </summary>
        public DelegateCommand<string> EditTravellerCommand => _editTravellerCommand ?? (_editTravellerCommand = new DelegateCommand<string>(ExecuteEditTravellerCommand));

        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        /// <summary>
        /// Only stores the dependencies. The records themselves load in OnNavigatedTo.
        /// </summary>
        public TravelDetailsPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IProspectRepository prospectRepository,
                IProductPlansRepository productPlansRepository, IAgentRepository agentRepository, ITravelProductRepository travelProductRepository, Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _prospectRepository = prospectRepository;
            _productPlanRepository = productPlansRepository;
            _agentRepository = agentRepository;
            _travelProductRepository = travelProductRepository;
            _logical = logical;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Because this is async void, navigation finishes before the lookups do; IsBusy covers the
        /// wait.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                // Each id is used only when it is present and parses as a Guid. Otherwise that
                // lookup is skipped and its property stays null.
                if (parameters.ContainsKey("ProspectId") && Guid.TryParse(parameters["ProspectId"].ToString(), out Guid prospectId))
                    SelectedProspect = await _prospectRepository.GetById(prospectId);

                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out Guid agentId))
                    LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);

                if (parameters.ContainsKey("ProductPlanId") && Guid.TryParse(parameters["ProductPlanId"].ToString(), out Guid productPlanId))
                    ProductPlan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);

                if (parameters.ContainsKey("TravelProductId") && Guid.TryParse(parameters["TravelProductId"].ToString(), out Guid travelProductId))
                    TravelProduct = await _travelProductRepository.GetTravelProductById(travelProductId);

                // Runs even when a lookup was skipped. A null record then makes it throw, and the
                // empty catch ends loading with the fields unfilled.
                await InitializeDefaultValues();
            }
            catch (Exception)
            {
            }

            // Sits outside the try, so the busy state clears whether or not loading failed.
            IsBusy = false;
        }

        /// <summary>
        /// Fills the prospect's details and the general business branches. The extra travellers
        /// to add are the quote's travellers less the prospect.
        /// </summary>
        private async Task InitializeDefaultValues()
        {
            FirstName = SelectedProspect.FirstName;
            LastName = SelectedProspect.LastName;
            OtherName = SelectedProspect.MiddleName;
            // The slash in the format is the current culture's date separator. For example, 5
            // March 1990 becomes 05/03/1990 under a culture that uses a slash.
            DateOfBirth = SelectedProspect.Birthdate.ToString("dd/MM/yyyy");
            Gender = TravelProduct.Gender;
            Address = SelectedProspect.Address;
            EmailAddress = SelectedProspect.Email;
            PhoneNumber = SelectedProspect.MobileNumber;
            CountryOfResidence = SelectedProspect.Nationality;

            // No_of_Persons includes the prospect. A quote for 3 gives 2 extra travellers to add;
            // a quote for 1 gives 0, which makes Proceed available at once, as does any count of 0
            // or less.
            ExtraTravellersCount = Convert.ToInt32(TravelProduct.No_of_Persons) - 1;
            MultipleTravellers = ExtraTravellersCount > 0;
            IsProceedable = !MultipleTravellers;

            // Only the branch names are kept. A failure here is caught in OnNavigatedTo like the
            // lookups above.
            var branches = await _logical.GetBranches(1);
            Branches = branches.ReturnedObject.Select(x => x.Name).ToList();
        }

        /// <summary>
        /// The passport's data page through the file picker; a cancelled pick keeps the earlier file.
        /// </summary>
        private async void ExecutePickFileCommand()
        {
            try
            {
                var file = await CrossFilePicker.Current.PickFile();
                if (file != null)
                {
                    // FileLabel shows the chosen file's name. The file's data is encoded only when
                    // Proceed runs.
                    PassportFile = file;
                    FileLabel = file.FileName;
                }
            }
            catch (Exception)
            {
                // Any exception from the picker ends here with a generic prompt to retry.
                await _pageDialogService.DisplayAlertAsync("Error", "Unable to pick the file. Please retry.", "Ok");
            }
        }

        /// <summary>
        /// The first tap shows the traveller's fields; each later tap adds the traveller entered
        /// there. Once all the quote's travellers are in, adding stops and Proceed shows.
        /// </summary>
        private async void ExecuteAddTravellerCommand()
        {
            // The first tap only reveals the entry fields, so nothing is validated or added on
            // that tap.
            if (!AddButtonClicked)
            {
                AddButtonClicked = true;
                return;
            }

            // The date of birth is not checked because it always holds a value.
            if (string.IsNullOrEmpty(GroupFirstName) || string.IsNullOrEmpty(GroupLastName) || string.IsNullOrEmpty(GroupPassportNumber))
            {
                await _pageDialogService.DisplayAlertAsync("", "Please provide the traveller's first name, last name and passport number", "Ok");
                return;
            }

            // Each entry gets a fresh Id, but edits find travellers by FullName. With two
            // travellers of the same name, an edit takes the first one.
            AllTravellers.Add(new ExtraTravellers
            {
                Id = Guid.NewGuid(),
                FirstName = GroupFirstName,
                LastName = GroupLastName,
                FullName = GroupFirstName + " " + GroupLastName,
                DateOfBirth = GroupDateOfBirth,
                GroupPassportNumber = GroupPassportNumber
            });
            // The chained assignment empties all three text fields for the next traveller.
            GroupFirstName = GroupLastName = GroupPassportNumber = string.Empty;
            GroupDateOfBirth = DateTime.Today;

            // With 2 extra travellers owed, the first add gives 1 < 2, so adding stays open. The
            // second gives 2 < 2, which is false, so adding closes and Proceed shows.
            MultipleTravellers = AllTravellers.Count < ExtraTravellersCount;
            IsProceedable = !MultipleTravellers;
        }

        /// <summary>
        /// Takes the traveller with this full name out of the list and back into the fields.
        /// </summary>
        private void ExecuteEditTravellerCommand(string fullName)
        {
            // FullName was built as first name, a space and last name when the traveller was
            // added. The match is exact and case-sensitive.
            var traveller = AllTravellers.FirstOrDefault(x => x.FullName == fullName);
            if (traveller == null)
                return;

            // The traveller is removed before the fields are refilled, so re-adding does not
            // duplicate it. Any text already in the fields is overwritten.
            AllTravellers.Remove(traveller);
            GroupFirstName = traveller.FirstName;
            GroupLastName = traveller.LastName;
            GroupDateOfBirth = traveller.DateOfBirth;
            GroupPassportNumber = traveller.GroupPassportNumber;
            // Removing a traveller leaves the list short. Adding reopens and Proceed hides until
            // the traveller is added again.
            MultipleTravellers = true;
            IsProceedable = false;
        }

        /// <summary>
        /// Books the policy, has its certificate mailed, stores the policy id and the premium on the
        /// product plan, and opens the product log. A refused booking stores nothing.
        /// </summary>
        private async void ExecuteProceedCommand()
        {
            // Only the passport number and the passport file are checked here. The branch, BVN and
            // purpose of trip go as entered, empty or not.
            if (string.IsNullOrEmpty(PassportNumber))
            {
                await _pageDialogService.DisplayAlertAsync("", "Please provide your passport number", "Ok");
                return;
            }

            if (PassportFile == null)
            {
                await _pageDialogService.DisplayAlertAsync("", "Please upload the data page of your international passport", "Ok");
                return;
            }

            IsBusy = true;
            try
            {
                // The cover dates, duration, plan, variant and premium come from the quoted travel
                // product, not from this page. ExtraTravellers is a copy of the list at this
                // moment.
                var bookingRequest = new TravelBookingRequest
                {
                    AgentCode = LoggedAgent.AgentCode,
                    Branch = SelectedBranch,
                    PlanType = TravelProduct.PlanType,
                    Variant = TravelProduct.Variant,
                    Destination = TravelProduct.Destination,
                    CoverStartDate = TravelProduct.CoverStartDate,
                    CoverEndDate = TravelProduct.CoverEndDate,
                    Duration = TravelProduct.Duration,
                    Premium = TravelProduct.Premium,
                    FirstName = FirstName,
                    LastName = LastName,
                    MiddleName = OtherName,
                    Gender = Gender,
                    DateOfBirth = SelectedProspect.Birthdate,
                    Address = Address,
                    EmailAddress = EmailAddress,
                    PhoneNumber = PhoneNumber,
                    Nationality = CountryOfResidence,
                    BVN = BVN,
                    PassportNumber = PassportNumber,
                    PurposeOfTrip = PurposeOfTrip,
                    PassportFileName = PassportFile.FileName,
                    PassportDocument = Convert.ToBase64String(PassportFile.DataArray),
                    ExtraTravellers = AllTravellers.ToList()
                };

                // A booking counts as made only when it succeeds and carries a policy number. A
                // successful reply without a policy number takes the error branch.
                var booking = await _logical.TravelBookingAsync(bookingRequest);
                if (booking != null && booking.IsSuccessful && !string.IsNullOrEmpty(booking.PolicyNumber))
                {
                    // The certificate lists the prospect first, then each extra traveller in the
                    // order they were added.
                    var travellers = new List<string> { FirstName + " " + LastName };
                    travellers.AddRange(AllTravellers.Select(x => x.FullName));
                    var certificate = await _logical.TravelCertificateAndMailAsync(new TravelCertRequest
                    {
                        PolicyNumber = booking.PolicyNumber,
                        InsuredName = FirstName + " " + LastName,
                        EmailAddress = EmailAddress,
                        PassportNumber = PassportNumber,
                        Destination = TravelProduct.Destination,
                        Variant = TravelProduct.Variant,
                        CoverStartDate = TravelProduct.CoverStartDate,
                        CoverEndDate = TravelProduct.CoverEndDate,
                        Premium = TravelProduct.Premium,
                        Travellers = travellers
                    });
                    // The certificate result is read only as sent or not sent. Any non-empty
                    // string counts as sent.
                    var mailSent = !string.IsNullOrEmpty(certificate);

                    // The product plan is updated whether or not the mail went out, so the policy
                    // number is stored either way. The premium is stored as text through ToString.
                    ProductPlan.PolicyId = booking.PolicyNumber;
                    ProductPlan.IsPolicyId = true;
                    ProductPlan.IsNotPolicyId = false;
                    ProductPlan.AmountPaid = TravelProduct.Premium.ToString();
                    await _productPlanRepository.UpdateAsync(ProductPlan);

                    // The two alerts differ only in whether the certificate was mailed.
                    if (mailSent)
                        await _pageDialogService.DisplayAlertAsync("Notification", "Your travel policy has been booked. Policy ID: " + booking.PolicyNumber + ". The certificate has been sent to " + EmailAddress, "Ok");
                    else
                        await _pageDialogService.DisplayAlertAsync("Notification", "Your travel policy has been booked. Policy ID: " + booking.PolicyNumber + ". The certificate could not be sent; please resend it from the product log", "Ok");

                    // Passes the prospect, product plan and agent ids on to the product log page.
                    var navigationParameter = new NavigationParameters();
                    navigationParameter.Add("ProspectId", SelectedProspect.Id);
                    navigationParameter.Add("ProductPlanId", ProductPlan.Id);
                    navigationParameter.Add("AgentId", LoggedAgent.Id);
                    // The absolute URI resets the navigation stack, so Back does not return to
                    // this booked form.
                    await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/ProductLogPage", navigationParameter);
                }
                else
                {
                    // Shows the service's message when there is one, otherwise a generic prompt to
                    // retry.
                    await _pageDialogService.DisplayAlertAsync("Error", booking?.Message ?? "Unable to book your travel policy. Please retry.", "Ok");
                }
            }
            catch (Exception)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Unable to book your travel policy. Please retry.", "Ok");
            }

            // Reached on every path except the two validation returns, which never set the busy
            // state.
            IsBusy = false;
        }

        /// <summary>
        /// Caches for the command properties above. Each stays null until its command is first
        /// read.
        /// </summary>
        private DelegateCommand _pickFileCommand;
        private DelegateCommand _addTravellerCommand;
        private DelegateCommand<string> _editTravellerCommand;
        private DelegateCommand _proceedCommand;
    }
}
