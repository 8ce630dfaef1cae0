/*
 * Registers a prospect and the first product they want, or, for a prospect reopened from the
 * product log, records one more product. OnNavigatedTo loads the agent and the title and
 * policy-class lists, and refills the form when an existing prospect is passed. Choosing a policy
 * class loads its policy types. Save checks the form, then inserts or updates the prospect through
 * _logical, keeps a new prospect locally, adds a product plan and opens ProspectViewDetails.
 * IsBusy is shared by all these steps, and the picture and save commands do nothing while it is
 * set.
 */
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using PrideRel.Services.Media;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Backs the prospect registration page: a new prospect with its first product, or, when
    /// returned from the product log, another product for the prospect shown.
    /// </summary>
    public class ProspectRegistrationPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IAgentRepository _agentRepository;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlansRepository;
        private readonly ICalculatorService _calculatorService;
        private readonly IMediaService _mediaService;
        /// <summary>
        /// _logical supplies the lookup lists and the prospect insert or update, each of which
        /// reports success. The repositories separately read and write the agent, prospect and
        /// product plan records.
        /// </summary>
        private readonly Logical _logical;
        private string _title;
        private bool _isBusy;
        private bool _returnedFromLog;
        /// <summary>
        /// Raw bytes of the prospect's photo, from the camera or from a loaded prospect.
        /// ProspectProfilePicture is always rebuilt from these bytes by ShowPicture, and a newly
        /// inserted Prospect stores them.
        /// </summary>
        private byte[] _profilePicture;
        private ImageSource _prospectProfilePicture;
        /// <summary>
        /// The lists start empty rather than null, so bindings and ShowProspect's FirstOrDefault
        /// work before OnNavigatedTo replaces them.
        /// </summary>
        private List<ResultSample> _myTitles = new List<ResultSample>();
        private ResultSample _selectedTitle;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        /// <summary>
        /// Starting at -1 means no gender is chosen yet, so the Gender &lt; 0 check in save blocks
        /// saving until one is picked.
        /// </summary>
        private int _gender = -1;
        private DateTime _dateOfBirth = DateTime.Today;
        private string _phoneNumber;
        private string _emailAddress;
        private string _address;
        private bool _isConsent;
        private List<ResultSample> _myPolicyClass = new List<ResultSample>();
        private ResultSample _selectedPolicyClass;
        private List<ResultSample> _myPolicyType = new List<ResultSample>();
        private ResultSample _selectedPolicyType;
        private DelegateCommand _changePictureCommand;
        private DelegateCommand<object> _changePolicyClassCommand;
        private DelegateCommand _saveCommand;

        public ProspectRegistrationPageViewModel(INavigationService navigationService,
                                                 IPageDialogService pageDialogService,
                                                 IAgentRepository agentRepository,
                                                 IProspectRepository prospectRepository,
                                                 IProductPlansRepository productPlansRepository,
                                                 ICalculatorService calculatorService,
                                                 IMediaService mediaService,
                                                 Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _agentRepository = agentRepository;
            _prospectRepository = prospectRepository;
            _productPlansRepository = productPlansRepository;
            _calculatorService = calculatorService;
            _mediaService = mediaService;
            _logical = logical;
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Becomes true only once an existing prospect has been loaded and shown. From then on,
        /// save updates that prospect instead of inserting one, and the picture can no longer be
        /// changed.
        /// </summary>
        public bool ReturnedFromLog
        {
            get => _returnedFromLog;
            set => SetProperty(ref _returnedFromLog, value);
        }

        public ImageSource ProspectProfilePicture
        {
            get => _prospectProfilePicture;
            set => SetProperty(ref _prospectProfilePicture, value);
        }

        public List<ResultSample> MyTitles
        {
            get => _myTitles;
            set => SetProperty(ref _myTitles, value);
        }

        public ResultSample SelectedTitle
        {
            get => _selectedTitle;
            set => SetProperty(ref _selectedTitle, value);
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

        /// <summary>The gender picker's index: 0 female, 1 male, -1 none chosen.</summary>
        public int Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public DateTime DateOfBirth
        {
            get => _dateOfBirth;
            set => SetProperty(ref _dateOfBirth, value);
        }

        public string PhoneNumber
        {
            get => _phoneNumber;
            set => SetProperty(ref _phoneNumber, value);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set => SetProperty(ref _emailAddress, value);
        }

        public string Address
        {
            get => _address;
            set => SetProperty(ref _address, value);
        }

        public bool IsConsent
        {
            get => _isConsent;
            set => SetProperty(ref _isConsent, value);
        }

        public List<ResultSample> MyPolicyClass
        {
            get => _myPolicyClass;
            set => SetProperty(ref _myPolicyClass, value);
        }

        public ResultSample SelectedPolicyClass
        {
            get => _selectedPolicyClass;
            set => SetProperty(ref _selectedPolicyClass, value);
        }

        public List<ResultSample> MyPolicyType
        {
            get => _myPolicyType;
            set => SetProperty(ref _myPolicyType, value);
        }

        public ResultSample SelectedPolicyType
        {
            get => _selectedPolicyType;
            set => SetProperty(ref _selectedPolicyType, value);
        }

        /// <summary>
        /// Set from the AgentId parameter in OnNavigatedTo. Save reads its AgentCode for CreatedBy
        /// and its Id for the next page's parameters.
        /// </summary>
        public Agent LoggedAgent { get; set; }

        /// <summary>
        /// Either the prospect loaded from the product log or, after a first save, the prospect
        /// just created. The product plan is linked to its Id.
        /// </summary>
        public Prospect SelectedProspect { get; set; }

        /// <summary>
        /// Each command is created on first access and the same instance is returned afterwards, so
        /// the view binds to a stable object.
        /// </summary>
        public DelegateCommand ChangePictureCommand => _changePictureCommand ?? (_changePictureCommand = new DelegateCommand(ExecuteChangePictureCommand));
        public DelegateCommand<object> ChangePolicyClassCommand => _changePolicyClassCommand ?? (_changePolicyClassCommand = new DelegateCommand<object>(ExecuteChangePolicyClassCommand));
        public DelegateCommand SaveCommand => _saveCommand ?? (_saveCommand = new DelegateCommand(ExecuteSaveCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// This is async void, so an exception that escaped would not reach the caller. The try
        /// with an empty catch keeps failures from leaving the method, and IsBusy is still reset at
        /// the end. The early return runs before IsBusy is touched.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Coming back from the product log brings no parameters; the details entered stay.
            if (!parameters.ContainsKey("AgentId")) return;
            IsBusy = true;
            try
            {
                Title = "Prospect Registration";
                // The parameter goes through ToString and TryParse, so a Guid or its string form
                // both work. A value that does not parse leaves LoggedAgent unchanged.
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out Guid agentId))
                {
                    LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                }
                // A null ReturnedObject becomes an empty list. The titles must be loaded before
                // ShowProspect runs, because it looks up the prospect's title in MyTitles.
                MyTitles = (await _logical.GetProspectTitles()).ReturnedObject ?? new List<ResultSample>();
                MyPolicyClass = (await _logical.GetPolicyClass()).ReturnedObject ?? new List<ResultSample>();

                // Add product on the product log returns here with the prospect: its details are
                // shown and not entered again.
                if (parameters.ContainsKey("ReturnedFromLog") && parameters.ContainsKey("ProspectId")
                    && Guid.TryParse(parameters["ProspectId"].ToString(), out Guid prospectId))
                {
                    // If no prospect has this Id, the form stays as it was and ReturnedFromLog
                    // stays false, so a later save would insert a new prospect.
                    SelectedProspect = await _prospectRepository.GetById(prospectId);
                    if (SelectedProspect != null)
                    {
                        ShowProspect(SelectedProspect);
                        ReturnedFromLog = true;
                    }
                }
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        private void ShowProspect(Prospect prospect)
        {
            // The title is matched by Id among the loaded titles. If none matches, SelectedTitle
            // is null and save will report incomplete details.
            SelectedTitle = MyTitles.FirstOrDefault(t => t.Id == prospect.TitleId);
            FirstName = prospect.FirstName;
            MiddleName = prospect.MiddleName;
            LastName = prospect.LastName;
            Gender = prospect.Gender;
            DateOfBirth = prospect.Birthdate;
            PhoneNumber = prospect.MobileNumber;
            EmailAddress = prospect.Email;
            Address = prospect.Address;
            // Consent is set to true, so saving again for this prospect does not stop at the
            // data-privacy check.
            IsConsent = true;
            _profilePicture = prospect.ProfilePicture;
            ShowPicture();
        }

        private async void ExecuteChangePictureCommand()
        {
            // While busy, or while showing a prospect from the log, the tap is ignored. The update
            // branch of save sends no picture anyway.
            if (IsBusy || ReturnedFromLog)
                return;
            IsBusy = true;
            try
            {
                using (var stream = await _mediaService.PickFromCamera())
                {
                    // A null stream leaves the current picture as it is. This return is inside the
                    // try, so the finally still clears IsBusy.
                    if (stream == null)
                        return;
                    // The camera stream is copied into memory to get a byte array. The using block
                    // then disposes the source stream.
                    var picture = new MemoryStream();
                    await stream.CopyToAsync(picture);
                    _profilePicture = picture.ToArray();
                }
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

        private void ShowPicture()
        {
            // The bytes are captured in a local, so the lambda below stays tied to this picture
            // even if _profilePicture is replaced later. The factory makes a fresh MemoryStream
            // each time the image is read, so it can load more than once.
            var picture = _profilePicture;
            ProspectProfilePicture = picture == null ? null : ImageSource.FromStream(() => new MemoryStream(picture));
        }

        /// <summary>Loads the policy types of the class just chosen; the type chosen before is cleared.</summary>
        private async void ExecuteChangePolicyClassCommand(object parameter)
        {
            // The selection comes from the bound SelectedPolicyClass, not the command parameter.
            // If no class is selected, the type list is left as it is.
            if (SelectedPolicyClass == null)
                return;
            IsBusy = true;
            try
            {
                // The old type is cleared before the new list arrives, so save cannot pair a type
                // with a class it does not belong to.
                SelectedPolicyType = null;
                MyPolicyType = (await _logical.GetPolicyTypes(SelectedPolicyClass.Id)).ReturnedObject ?? new List<ResultSample>();
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        private async void ExecuteSaveCommand()
        {
            // Completeness is checked before consent, so an empty form reports missing fields
            // first. Middle name and date of birth are not checked, because date of birth always
            // has a value, starting at today.
            if (IsBusy)
                return;
            if (SelectedTitle == null || string.IsNullOrWhiteSpace(FirstName) || string.IsNullOrWhiteSpace(LastName) || Gender < 0
                || string.IsNullOrWhiteSpace(PhoneNumber) || string.IsNullOrWhiteSpace(EmailAddress) || string.IsNullOrWhiteSpace(Address)
                || SelectedPolicyType == null)
            {
                await _pageDialogService.DisplayAlertAsync("Incomplete details", "Please fill in the title, names, gender, phone number, email address, address and policy type.", "Ok");
                return;
            }
            if (!IsConsent)
            {
                await _pageDialogService.DisplayAlertAsync("Data privacy", "The prospect's consent to the data privacy policy is required.", "Ok");
                return;
            }

            IsBusy = true;
            try
            {
                bool saved;
                // For a prospect from the log, the customer's record is updated using the
                // CustomerNumber it already has. Otherwise new details are inserted with the
                // current time.
                if (ReturnedFromLog)
                {
                    saved = await _logical.UpdateProspectDetails(new ProspectToUpdate
                    {
                        Title = SelectedTitle.Id,
                        FirstName = FirstName,
                        MiddleName = MiddleName,
                        LastName = LastName,
                        Gender = Gender,
                        DateOfBirth = DateOfBirth,
                        PhoneNumber = PhoneNumber,
                        EmailAddress = EmailAddress,
                        CustomerAddress = Address,
                        CustomerNumber = SelectedProspect.CustomerNumber,
                        CreatedBy = LoggedAgent.AgentCode
                    });
                }
                else
                {
                    saved = await _logical.InsertProspectDetails(new ProspectDetails
                    {
                        Title = SelectedTitle.Id,
                        FirstName = FirstName,
                        MiddleName = MiddleName,
                        LastName = LastName,
                        Gender = Gender,
                        DateOfBirth = DateOfBirth,
                        PhoneNumber = PhoneNumber,
                        EmailAddress = EmailAddress,
                        CustomerAddress = Address,
                        CreatedBy = LoggedAgent.AgentCode,
                        DateCreated = DateTime.Now
                    });
                }
                // A false result from _logical stops the save before anything is stored locally or
                // any plan is made. The return still passes through the finally.
                if (!saved)
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops", "The prospect could not be saved. Please try again later.", "Ok");
                    return;
                }

                // Only a new prospect is stored locally, under a freshly generated Id. Its Age
                // comes from the calculator service using the date of birth with a null second
                // argument.
                if (!ReturnedFromLog)
                {
                    SelectedProspect = new Prospect
                    {
                        Id = Guid.NewGuid(),
                        TitleId = SelectedTitle.Id,
                        FirstName = FirstName,
                        MiddleName = MiddleName,
                        LastName = LastName,
                        Gender = Gender,
                        Birthdate = DateOfBirth,
                        Age = _calculatorService.GetInsuranceAge(DateOfBirth, null),
                        MobileNumber = PhoneNumber,
                        Email = EmailAddress,
                        Address = Address,
                        ProfilePicture = _profilePicture,
                        CreatedBy = LoggedAgent.AgentCode,
                        DateCreated = DateTime.Now,
                        CreatedDate = DateTime.Now
                    };
                    await _prospectRepository.SaveProspectClientAsync(SelectedProspect);
                }

                // A product plan is created on every successful save, whether the prospect was new
                // or loaded. PlanIcon is built from the class name: a class named "Life" gives
                // "life.png".
                var productPlan = new ProductPlan
                {
                    Id = Guid.NewGuid(),
                    ProspectId = SelectedProspect.Id,
                    PlanCategory = SelectedPolicyType.Name,
                    PlanIcon = SelectedPolicyClass.Name.ToLower() + ".png",
                    IsNotPolicyId = true,
                    DateCreated = DateTime.Now
                };
                await _productPlansRepository.SaveProductPlanAsync(productPlan);

                // The next page receives the prospect, the agent and the plan just created, all by
                // Id.
                var navigationParameter = new NavigationParameters();
                navigationParameter.Add("ProspectId", SelectedProspect.Id);
                navigationParameter.Add("AgentId", LoggedAgent.Id);
                navigationParameter.Add("ProductPlanId", productPlan.Id);
                await _navigationService.NavigateAsync("ProspectViewDetails", navigationParameter);
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service calls or navigation, is shown to
                // the user with its message, and the finally clears IsBusy.
                await _pageDialogService.DisplayAlertAsync("Oooops", ex.Message, "Ok");
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
