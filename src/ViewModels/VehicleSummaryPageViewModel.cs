/*
 * Backs the motor policy summary page. On arrival it loads the prospect, product plan, motor
 * product, agent and riders by the ids passed in the navigation parameters, then copies their
 * values into bindable properties for display. Two commands finish the booking. Pay now generates
 * the summary PDF, stores it on the motor product and hands the ids, documents and PDF on to the
 * payment page. Pay later gets a quote id, generates the PDF, creates a workflow case carrying the
 * PDF, the uploaded documents and the customer, agent and rider data, sends a booking mail with
 * the case id, saves the plan's status flags and returns to the product log. Both commands read
 * the objects loaded in OnNavigatedTo and never reload them, so that load must have succeeded
 * first.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using PrideRel.Models;
using PrideRel.Models.CreateWorkPlanIdResponseModel;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using System;
using System.Linq;
using System.Collections.Generic;
using Prism.Mvvm;
using static PrideRel.Models.AgentBookingCaseMailRequest;
using PrideRel.Models.CustomerOnboardingCreateCase;
using System.Net.Mail;
using System.Threading.Tasks;
using PrideRel.Helpers;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The view model holds two layers of state. The model objects loaded by id (SelectedProspect,
    /// SelectedMotorProduct, Riders, ProductPlan, LoggedAgent, Documents) are what the commands
    /// send. The string and date properties are display copies taken from those objects once, in
    /// OnNavigatedTo.
    /// </summary>
    public class VehicleSummaryPageViewModel : BindableBase, INavigationAware, INavigatedAware
    {
        /// <summary>
        /// Injected services are kept for the view model's lifetime. The repositories load and
        /// update records by id. _logical handles PDF generation, quote ids, case creation, the
        /// mails, and the customer and team manager lookups.
        /// </summary>
        readonly INavigationService _navigationService;
        readonly IPageDialogService _pageDialogService;
        readonly IProspectRepository _prospectRepository;
        readonly IMotorProductRepository _motorProductRepository;
        readonly IMotorRidersRepository _motorRidersRepository;
        readonly Logical _logical;
        readonly IProductPlansRepository _productPlanRepository;
        readonly IAgentRepository _agentRepository;
        readonly ICountryRepository _countryRepository;
        readonly IMotorDocumentRepository _motorDocumentRepository;
        readonly IGenBizBranchRepository _genBizBranchRepository;



        #region CtorMembers.
        /// <summary>
        /// Backing fields for the display properties; each setter goes through SetProperty, so
        /// bindings are notified only when the value actually changes.
        /// </summary>
        private bool _isBusy;
        private string _title;
        private string _firstName;
        private string _middleName;
        private string _lastName;
        private string _gender;
        /// <summary>
        /// Holds the prospect's numeric gender as loaded; 0 is shown as Female and every other
        /// value as Male.
        /// </summary>
        private int _genderDeterminant;
        private DateTime _dateofBirth;
        private string _phoneNumber;
        private string _emailAddress;
        private string _address;
        private string _state;
        
        private string _registrationNumber;
        private string _engineNumber;
        private string _chassisNumber;
        private string _vehicleModel;
        private string _vehicleMake;

        private DateTime _startDate;
        private string _vehicleYear;
        private string _durationOfCover;
        /// <summary>
        /// Holds the formatted display text such as "NGN 125,000", not a number; every request
        /// reads the numeric premium from SelectedMotorProduct instead.
        /// </summary>
        private string _premium;
        /// <summary>
        /// Holds the text form of the cover period, built once when the page loads;
        /// GenerateMotorSummaryPdf sends it as DurationOfPolicy.
        /// </summary>
        private string _effectiveCoverDate;
        private string _policyType;
        /// <summary>
        /// Holds the PDF content exactly as returned in the Document field of a successful
        /// generation; ExecutePayNowCommand copies it onto the motor product.
        /// </summary>
        private string _generatedSummaryPdf;

        /// <summary>
        /// The numbered rider fields map to IsEBB (1), IsCarTracker (2), IsFlood (3) and
        /// IsExtraTppd (4). This numbering is not the Rider1 to Rider4 order used in the PDF
        /// request.
        /// </summary>
        private bool _rider1;
        private bool _rider2;
        private bool _rider3;
        private bool _rider4;
        /// <summary>
        /// Branch code received through the "Branch" parameter; CreateMotorCaseRequest sends it and
        /// also looks up its name with it.
        /// </summary>
        private int _branch;
      

        #endregion
        /// <summary>
        /// Keeps the whole response of the last PDF generation; the commands check its IsSuccessful
        /// flag, and CreateMotorCaseRequest attaches its Document to the case.
        /// </summary>
        private AccountOpeningFormResponse _generatedMotorSummaryPdf;

        public AccountOpeningFormResponse GeneratedMotorSummaryPdf
        {
            get { return _generatedMotorSummaryPdf; }
            set { SetProperty(ref _generatedMotorSummaryPdf, value); }
        }



        /// <summary>
        /// The four rider flags are display copies taken from Riders when the page loads. The PDF
        /// and case builders read Riders directly, so changing these properties does not change
        /// what is sent.
        /// </summary>
        public bool IsExtraTppd
        {
            get { return _rider4; }
            set { SetProperty(ref _rider4, value); }
        }

        public bool IsFlood
        {
            get { return _rider3; }
            set { SetProperty(ref _rider3, value); }
        }
        public bool IsCarTracker
        {
            get { return _rider2; }
            set { SetProperty(ref _rider2, value); }
        }

        public bool IsEBB
        {
            get { return _rider1; }
            set { SetProperty(ref _rider1, value); }
        }


        /// <summary>
        /// Set only inside the success branch of GenerateMotorSummaryPdf; after a failed generation
        /// it keeps any earlier value.
        /// </summary>
        public string GeneratedSummaryPdf
        {
            get { return _generatedSummaryPdf; }
            set { SetProperty(ref _generatedSummaryPdf, value); }
        }

        /// <summary>
        /// Plain auto-property without change notification, filled from the "UploadedDocuments"
        /// parameter. Each entry is found by its FieldName, and the PDF signature, the saved
        /// document records and the case file fields all depend on those names.
        /// </summary>
        public List<FileVariable> Documents { get; set; }

        /// <summary>
        /// Passed through from navigation into the PDF request and on to the pay-now page; the case
        /// request uses ProductPlan.PlanCategory instead.
        /// </summary>
        public string PolicyType
        {
            get { return _policyType; }
            set { SetProperty(ref _policyType, value); }
        }
        /// <summary>
        /// Each command sets this to true on entry and back to false after its try/catch, so it
        /// clears after a caught exception as well as after success.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }
        /// <summary>
        /// Set by InitializeDefaultValues only after every load and copy in OnNavigatedTo has
        /// finished, so it stays empty when loading fails.
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }
        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }
        public string MiddleName
        {
            get { return _middleName; }
            set { SetProperty(ref _middleName, value); }
        }
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        public DateTime DateofBirth
        {
            get { return _dateofBirth; }
            set { SetProperty(ref _dateofBirth, value); }
        }
        public string Gender
        {
            get { return _gender; }
            set { SetProperty(ref _gender, value); }
        }
        public int GenderDeterminant
        {
            get { return _genderDeterminant; }
            set { SetProperty(ref _genderDeterminant, value); }
        }
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set { SetProperty(ref _phoneNumber, value); }
        }
        public string EmailAddress
        {
            get { return _emailAddress; }
            set { SetProperty(ref _emailAddress, value); }
        }
        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }
        /// <summary>
        /// Shows "Lagos" when the prospect has no state of origin, while the PDF request sends an
        /// empty string in that case.
        /// </summary>
        public string State
        {
            get { return _state; }
            set { SetProperty(ref _state, value); }
        }

        public string RegistrationNumber
        {
            get { return _registrationNumber; }
            set { SetProperty(ref _registrationNumber, value); }
        }

        public string EngineNumber
        {
            get { return _engineNumber; }
            set { SetProperty(ref _engineNumber, value); }
        }
        public string ChassisNumber
        {
            get { return _chassisNumber; }
            set { SetProperty(ref _chassisNumber, value); }
        }
        public string VehicleModel
        {
            get { return _vehicleModel; }
            set { SetProperty(ref _vehicleModel, value); }
        }
        public string VehicleMake
        {
            get { return _vehicleMake; }
            set { SetProperty(ref _vehicleMake, value); }
        }


        /// <summary>
        /// Set to the date on which the page loaded, without a time part.
        /// </summary>
        public DateTime StartDate
        {
            get { return _startDate; }
            set { SetProperty(ref _startDate, value); }
        }
        public string VehicleYear
        {
            get { return _vehicleYear; }
            set { SetProperty(ref _vehicleYear, value); }
        }

        public string DurationOfCover
        {
            get { return _durationOfCover; }
            set { SetProperty(ref _durationOfCover, value); }
        }

        public string Premium
        {
            get { return _premium; }
            set { SetProperty(ref _premium, value); }
        }


        public string EffectiveCoverDate
        {
            get { return _effectiveCoverDate; }
            set { SetProperty(ref _effectiveCoverDate, value); }
        }
        /// <summary>
        /// Carries a branch code, not an index; the value comes straight from the navigation
        /// parameter.
        /// </summary>
        public int Branch
        {
            get { return _branch; }
            set { SetProperty(ref _branch, value); }

        }


        /// <summary>
        /// Loaded in OnNavigatedTo and read by every command and request builder; they stay null
        /// when their id parameter is missing or does not parse.
        /// </summary>
        public MotorProduct SelectedMotorProduct { get; set; }
        public MotorRiders Riders { get; set; }
        public Prospect SelectedProspect { get; private set; }
        public ProductPlan ProductPlan { get; set; }
        public Agent LoggedAgent { get; set; }

        /// <summary>
        /// Only stores the injected services; nothing is loaded here, so every property stays empty
        /// until OnNavigatedTo runs.
        /// </summary>
        public VehicleSummaryPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            Logical logical,
            IProspectRepository prospectRepository,
            IMotorProductRepository motorProductRepository,
            IMotorRidersRepository motorRidersRepository,
            IProductPlansRepository productPlanRepository,
            IAgentRepository agentRepository,
            ICountryRepository countryRepository,
            IMotorDocumentRepository motorDocumentRepository,
            IGenBizBranchRepository genBizBranchRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _prospectRepository = prospectRepository;
            _motorProductRepository = motorProductRepository;
            _motorRidersRepository = motorRidersRepository;
            _logical = logical;
            _productPlanRepository = productPlanRepository;
            _agentRepository = agentRepository;
            _countryRepository = countryRepository;
            _motorDocumentRepository = motorDocumentRepository;
            _genBizBranchRepository = genBizBranchRepository;

        }

        /// <summary>
        /// Leaving the page does nothing, so the loaded objects stay on the instance if the page is
        /// returned to.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {

        }

        /// <summary>
        /// Runs as async void, so navigation does not wait for it. The page can appear, and its
        /// commands can be used, while these loads are still in progress.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Every id parameter is optional. Its value is turned into text and parsed as a
                // Guid, so a Guid or its string form both work; a value that does not parse leaves
                // the property unchanged.
                if (parameters.ContainsKey("ProspectId"))
                {
                    if (Guid.TryParse(parameters["ProspectId"].ToString(), out var prospectId))
                    {
                        SelectedProspect = await _prospectRepository.GetById(prospectId);
                    }
                }
                if (parameters.ContainsKey("ProductPlanId"))
                {
                    if (Guid.TryParse(parameters["ProductPlanId"].ToString(), out var _productPlanId))
                    {
                        ProductPlan = await _productPlanRepository.GetProductPlanByProductPlanId(_productPlanId);
                    }
                }

                if (parameters.ContainsKey("MotorProductId"))
                {
                    if (Guid.TryParse(parameters["MotorProductId"].ToString(), out var motorProductId))
                    {
                        SelectedMotorProduct = await _motorProductRepository.GetMotorProductById(motorProductId);
                    }
                }
                if (parameters.ContainsKey("AgentId"))
                {
                    if (Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                    {
                        LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                    }
                }
                // Keyed off the motor product already loaded above, so it must come after that
                // load. If the key is present but the id did not parse, SelectedMotorProduct is
                // null, reading its Id throws, and the catch shows the alert.
                if (parameters.ContainsKey("MotorProductId"))
                {
                    Riders = await _motorRidersRepository.GetMotorRidersByMotorProductId(SelectedMotorProduct.Id);
                }
                // When no riders record is found, the four rider flags keep their previous values,
                // false on a first visit.
                if (Riders != null)
                {
                    IsCarTracker = Riders.IsCarTracker;
                    IsEBB = Riders.IsEBB;
                    IsFlood = Riders.IsFlood;
                    IsExtraTppd = Riders.IsExtraTppd;
                }
                if (parameters.ContainsKey("PolicyType"))
                {
                    PolicyType = parameters.GetValue<string>("PolicyType");
                }
                if (parameters.ContainsKey("UploadedDocuments"))
                {
                    Documents = parameters.GetValue<List<FileVariable>>("UploadedDocuments");
                }
                if (parameters.ContainsKey("Branch"))
                {
                    Branch = parameters.GetValue<int>("Branch");
                }
                // From here on SelectedProspect and SelectedMotorProduct must both be loaded. If
                // either is null, the first read throws, the generic alert appears and the
                // remaining copies are skipped.
                FirstName = SelectedProspect.FirstName;
                MiddleName = SelectedProspect.MiddleName;
                LastName = SelectedProspect.LastName;
                GenderDeterminant = SelectedProspect.Gender;
                EmailAddress = SelectedProspect.Email;
                DateofBirth = SelectedProspect.Birthdate;
                PhoneNumber = SelectedProspect.MobileNumber;
                Address = SelectedProspect.Address;
                // Uses the fixed display fallback only when the state of origin is null or empty.
                State = !string.IsNullOrEmpty(SelectedProspect.StateOfOrigin) ? SelectedProspect.StateOfOrigin : "Lagos";
                // Only 0 gives Female; any other stored value, including unexpected ones, gives
                // Male.
                if (GenderDeterminant == 0)
                {
                    Gender = "Female";
                }
                else
                    Gender = "Male";
                RegistrationNumber = SelectedMotorProduct.PlateNumber;
                EngineNumber = SelectedMotorProduct.EngineNumber;
                ChassisNumber = SelectedMotorProduct.ChassisNumber;
                VehicleModel = SelectedMotorProduct.VehicleModel;
                VehicleMake = SelectedMotorProduct.VehicleMake;
                VehicleYear = SelectedMotorProduct.VehicleYear;
                // "N0" formats with the current culture's group separator and no decimals,
                // rounding any fraction, so 125000 shows as "NGN 125,000".
                Premium = "NGN " + SelectedMotorProduct.Premium.ToString("N0");
                StartDate = DateTime.Today;
                // Cover runs for a year less one day: the end is today plus one year minus one
                // day, so it falls on the day before the same calendar date next year. Both dates
                // use MM/dd/yyyy.
                EffectiveCoverDate = $"{DateTime.Today.ToString("MM/dd/yyyy")} till {DateTime.Today.AddYears(1).AddDays(-1).ToString("MM/dd/yyyy")}";
                InitializeDefaultValues();
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
                // Any failure during loading ends here with one generic alert; properties set
                // before the failure keep their values.
                await _pageDialogService.DisplayAlertAsync("Oooops!", "It seems an error occured while loading this summary. Please try again", "Ok");
            }
        }

        /// <summary>
        /// Called as the last step of a successful load; it fills only the page title.
        /// </summary>
        private void InitializeDefaultValues()
        {
            Title = "Motor Summary";
        }

        /// <summary>
        /// Generate Motor Summary Pdf.
        /// </summary>
        public async Task GenerateMotorSummaryPdf()
        {
            try
            {
                // Needs SelectedProspect, SelectedMotorProduct, Riders and Documents to be set,
                // and Documents must contain a "Client Signature" entry. Otherwise FirstOrDefault
                // yields null, reading FileContent throws, and the catch leaves an unsuccessful
                // response.
                var pdfRequest = new MotorPdfRequest
                {

                    FirstName = SelectedProspect.FirstName,
                    MiddleName = !string.IsNullOrEmpty(SelectedProspect.MiddleName) ? SelectedProspect.MiddleName : string.Empty,
                    LastName = SelectedProspect.LastName,
                    PhoneNumber = SelectedProspect.MobileNumber,
                    DateOfBirth = SelectedProspect.Birthdate.ToString("MM/dd/yyyy"),
                    State = !string.IsNullOrEmpty(SelectedProspect.StateOfOrigin) ? SelectedProspect.StateOfOrigin : string.Empty,
                    ContactAddress = SelectedProspect.Address,
                    EmailAddress = SelectedProspect.Email,
                    Gender = SelectedProspect.Gender == 0 ? "Female" : "Male",
                    CarValue = SelectedMotorProduct.VehicleValue,
                    VehicleMake = SelectedMotorProduct.VehicleMake,
                    VehicleModel = SelectedMotorProduct.VehicleModel,
                    VehicleYear = SelectedMotorProduct.VehicleYear,
                    EngineNumber = SelectedMotorProduct.EngineNumber,
                    ChassisNumber = SelectedMotorProduct.ChassisNumber,
                    RegistrationNumber = SelectedMotorProduct.PlateNumber,
                    PolicyTerm = "1 year",
                    DurationOfPolicy = EffectiveCoverDate,
                    PolicyStartDate = DateTime.Today.ToString("MM/dd/yyyy"),
                    PolicyType= PolicyType,
                    PremiumPaid = "NGN " + SelectedMotorProduct.Premium.ToString("N0"),
                    CapturedSignature = Documents.Where(x=>  x.FieldName=="Client Signature").FirstOrDefault().FileContent,
                    Rider1 = Riders.IsCarTracker ? "Car Tracker" : "",
                    Rider2 = Riders.IsEBB ? "Excess Buy Back" : "",
                    Rider3 = Riders.IsExtraTppd ? "Extra Third-party Property Damage" : "",
                    Rider4 = Riders.IsFlood ? "Flood" : "",
                };
                // Callers learn the outcome only through this property. If the request throws,
                // the catch sets it to an unsuccessful response.
                GeneratedMotorSummaryPdf = await _logical.GenerateMotorSummaryPdf(pdfRequest);
                // The documents are saved only after the PDF succeeds, so a failed generation
                // leaves no document records behind.
                if (GeneratedMotorSummaryPdf.IsSuccessful)
                {
                    GeneratedSummaryPdf = GeneratedMotorSummaryPdf.Document;
                    // Every uploaded document, including the signature, is copied into a new
                    // record with a fresh Id linked to the motor product, and the records are
                    // saved in one call. Each successful call creates a new set of records.
                    List<Models.Documents> MotorDocuments = new List<Models.Documents>();
                    foreach (var item in Documents)
                    {
                        Models.Documents document = new Models.Documents();
                        document.Id = Guid.NewGuid();
                        document.MotorProductId = SelectedMotorProduct.Id;
                        document.ContentType = item.ContentType;
                        document.Extension = item.Extension;
                        document.FieldName= item.FieldName;
                        document.FileName = item.FileName;
                        document.FileContent = item.FileContent;
                        MotorDocuments.Add(document);
                    }
                    int z = await _motorDocumentRepository.SaveAllAsync(MotorDocuments);
                }
            }
            catch (Exception ex)
            {
                // Replaces any earlier response, so a stale success from a previous attempt cannot
                // pass the callers' IsSuccessful check.
                GeneratedMotorSummaryPdf = new AccountOpeningFormResponse();
            }
        }
        /// <summary>
        /// Each command is created on first read and cached in the field below, so the view always
        /// binds to the same instance.
        /// </summary>
        public DelegateCommand PayNowCommand => _payNowCommand ?? (_payNowCommand = new DelegateCommand(ExecutePayNowCommand));
        public DelegateCommand PayLaterCommand => _payLaterCommand ?? (_payLaterCommand = new DelegateCommand(ExecutePayLaterCommand));

        private DelegateCommand _payNowCommand;
        private DelegateCommand _payLaterCommand;
        /// <summary>
        /// Pay-now flow: generate the PDF and save documents, record the premium and PDF, update
        /// the motor product and plan, then open the payment page. A failed generation shows a
        /// connection alert and stays on this page.
        /// </summary>
        public async void ExecutePayNowCommand()
        {
            IsBusy = true;
            try
            {
                await GenerateMotorSummaryPdf();
                // The PDF must succeed before anything is updated, because the GeneratedSummaryPdf
                // stored on the motor product is set only by a successful generation.
                if (GeneratedMotorSummaryPdf.IsSuccessful)
                {
                    // Stores the premium with its default ToString, without grouping, so 125000 is
                    // stored as "125000".
                    ProductPlan.AmountPaid = SelectedMotorProduct.Premium.ToString();
                    SelectedMotorProduct.GeneratedSummaryPdf = GeneratedSummaryPdf;
                    // Navigation goes ahead whatever these two updates return.
                    var motorProductUpdated = await _motorProductRepository.UpdateAsync(SelectedMotorProduct);
                    var updated = await _productPlanRepository.UpdateAsync(ProductPlan);
                    // The payment page receives the same ids this page received, plus the uploaded
                    // documents, the full PDF response and the policy type.
                    var navigationParameter = new NavigationParameters();

                    navigationParameter.Add("ProspectId", SelectedProspect.Id);
                    navigationParameter.Add("MotorProductId", SelectedMotorProduct.Id);
                    navigationParameter.Add("ProductPlanId", ProductPlan.Id);
                    navigationParameter.Add("AgentId", LoggedAgent.Id);
                    navigationParameter.Add("UploadedDocuments", Documents);
                    navigationParameter.Add("SummaryPdf", GeneratedMotorSummaryPdf);
                    navigationParameter.Add("PolicyType", PolicyType);

                    await _navigationService.NavigateAsync("PayNowPage", navigationParameter);
                }
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!", "It seems you have lost connection. Please ensure you're connected to the internet and retry", "Ok");
            }
            catch (Exception ex)
            {


            }
            // Reached both after success and after an exception swallowed by the catch, so the
            // busy state always clears.
            IsBusy = false;
        }
        /// <summary>
        /// Pay-later flow: get a quote id, generate the PDF, create the case, mail the agent, then
        /// save the plan and go to the product log. Each failure is shown to the user and recorded
        /// in the plan's flags before saving.
        /// </summary>
        public async void ExecutePayLaterCommand()
        {
            IsBusy = true;
            try
            {
                // GenerateQuoteId also copies the quote id onto ProductPlan and mails it to the
                // customer; only a non-null QuoteId lets the booking continue.
                QuoteIdDto isQuoteId = await GenerateQuoteId();

                if (isQuoteId.QuoteId != null)
                {
                    // The premium is recorded as the paid amount as soon as a quote exists,
                    // whether or not the case is created.
                    ProductPlan.AmountPaid = SelectedMotorProduct.Premium.ToString();
                    // The PDF must exist before the case, because CreateMotorCaseRequest attaches
                    // its Document as the first file; without it no case is created.
                    await GenerateMotorSummaryPdf();
                    // The && stops early, so no case request is sent when the PDF failed; both
                    // failures lead to the same retry branch below.
                    bool caseCreated = GeneratedMotorSummaryPdf.IsSuccessful && await CreateMotorCaseRequest(isQuoteId.QuoteId);
                    if (caseCreated)
                    {
                        // On success the flags mark the plan as having a case id and clear retry.
                        // The mail carries the CaseId that CreateMotorCaseRequest stored on the
                        // plan.
                        var mailRequest = new AgentBookingCaseMailRequest();
                        ProductPlan.IsNotPolicyId = false;
                        ProductPlan.IsCaseId = true;
                        ProductPlan.IsRetryBooking = false;
                        ProductPlan.IsPolicyId = false;
                        mailRequest.AgentName = LoggedAgent.FullName;
                        mailRequest.AgentEmail = LoggedAgent.EmailAddress;
                        mailRequest.CaseId = ProductPlan.CaseId;
                        mailRequest.CustomerNumber = SelectedProspect.CustomerNumber;
                        mailRequest.ProductClass = "Motor";
                        mailRequest.ProductType = ProductPlan.PlanCategory;

                        // The mail result is kept as a pair of complementary flags, and each
                        // outcome shows its own alert.
                        bool MailSent = await _logical.SendBookingCaseIdMail(mailRequest);
                        ProductPlan.IsMailSent = MailSent;
                        ProductPlan.IsNotMailSent = !MailSent;
                        if (MailSent)
                        {
                            await _pageDialogService.DisplayAlertAsync("Notification", "A mail has been sent to your inbox", "Ok");
                        }
                        else
                            await _pageDialogService.DisplayAlertAsync("Notification", "It seems an error occured while sending a mail to your inbox. Please see case Id on Product log page", "Ok");
                    }
                    else
                    {
                        // Marks the plan for a retried booking and clears both policy id flags;
                        // IsCaseId is left unchanged.
                        ProductPlan.IsRetryBooking = true;
                        ProductPlan.IsNotPolicyId = false;
                        ProductPlan.IsPolicyId = false;
                        await _pageDialogService.DisplayAlertAsync("Oooops", "It seems an error occured while creating a case for your product", "Ok");
                    }
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops!", "Quote Id generation failed. Please try again later", "Ok");
                }

                // Runs on every path that does not throw, including a quote failure, so the quote
                // id, amount and flags set above are saved before leaving.
                var x = await _productPlanRepository.UpdateAsync(ProductPlan);
                var navigationParameter = new NavigationParameters();

                navigationParameter.Add("ProspectId", SelectedProspect.Id);
                navigationParameter.Add("ProductPlanId", ProductPlan.Id);
                navigationParameter.Add("AgentId", LoggedAgent.Id);

                // The path is absolute, so in Prism it rebuilds the navigation stack from the
                // master-detail root instead of pushing onto this page.
                await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/ProductLogPage", navigationParameter);



            }
            catch (Exception)
            {
                // Any exception skips both the plan save and the navigation, so the user stays on
                // this page and can try again.
                await _pageDialogService.DisplayAlertAsync("Oooops!", "It seems an error occured while booking this policy. Please try again", "Ok");


            }
            IsBusy = false;
        }
        /// <summary>
        /// Builds the case request in three parts: scalar variables, file variables with the
        /// summary PDF and the uploads, and one rider grid. It sends them with fixed process and
        /// task ids and returns true only when the response has an app_number. Any exception is
        /// caught without an alert and gives false.
        /// </summary>
        public async Task<bool> CreateMotorCaseRequest(string quoteId)
        {
            bool CaseCreated = false;
            // One file variable per case file field; caseV32 is not declared, and the numbering
            // follows the Image arrays.
            CaseVariable3 caseV31 = null;

            CaseVariable3 caseV33 = null;
            CaseVariable3 caseV34 = null;
            CaseVariable3 caseV35 = null;
            CaseVariable3 caseV36 = null;
            CaseVariable3 caseV37 = null;
            CaseVariable3 caseV38 = null;
            CaseVariable3 caseV39 = null;
            CaseVariable3 caseV40 = null;
            CaseVariable3 caseV41 = null;

            // Each list starts empty, so a field with no matching upload is sent as an empty list
            // rather than left out.
            List<FileVariable> File1 = new List<FileVariable>();
            List<FileVariable> File2 = new List<FileVariable>();
            List<FileVariable> File3 = new List<FileVariable>();
            List<FileVariable> File4 = new List<FileVariable>();
            List<FileVariable> File5 = new List<FileVariable>();
            List<FileVariable> File6 = new List<FileVariable>();
            List<FileVariable> File7 = new List<FileVariable>();
            List<FileVariable> File8 = new List<FileVariable>();
            List<FileVariable> File9 = new List<FileVariable>();
            List<FileVariable> File10 = new List<FileVariable>();
            List<FileVariable> File11 = new List<FileVariable>();
            List<FileVariable> File12 = new List<FileVariable>();
            List<FileVariable> File13 = new List<FileVariable>();
            List<FileVariable> File14 = new List<FileVariable>();
            // Each array wraps one field's list. The lengths are fixed, and Image5 has four slots
            // for the exterior views.
            var Image1 = new List<FileVariable>[1];
            var Image2 = new List<FileVariable>[1];
            var Image3 = new List<FileVariable>[1];
            var Image4 = new List<FileVariable>[1];
            var Image5 = new List<FileVariable>[4];

            var Image6 = new List<FileVariable>[1];

            var Image7 = new List<FileVariable>[1];
            var Image8 = new List<FileVariable>[1];
            var Image9 = new List<FileVariable>[1];
            var Image10 = new List<FileVariable>[1];
            var Image11 = new List<FileVariable>[1];
            var variables = new CaseVariables();
            var caseVariable = new List<CaseVariable>();
            var caseVariable3List = new List<CaseVariable3>();
            CustomerDetailsReponse Customer = new CustomerDetailsReponse();
            Countries Nationality = new Countries();
            try
            {
                // The customer lookup has its own try, so failing to fetch customer details does
                // not stop the case from being created.
                try
                {
                    // The ?? keeps the empty instance when the call returns null, so the
                    // IsSuccessful check below always has an object to read.
                    Customer = await _logical.GetCustomerDetailsByCustomerNumber(SelectedProspect.CustomerNumber) ?? Customer;
                    if (Customer.IsSuccessful)
                    {
                        // The country is looked up by the customer's nationality code only after a
                        // successful lookup; otherwise Nationality stays an empty object.
                        Nationality = await _countryRepository.GetCountryByCountryCode(Customer.Result.Nationality);
                    }
                }
                catch (Exception ex)
                {

                }

                var MyArray = Documents.ToArray();
                int DocumentCount = 0;
                // The summary PDF goes in as the first file. Its field name is the plan category
                // plus " Policy Summary", for example "Auto Plus Policy Summary", and its file
                // name is the prospect's full name plus "'s Vehicle Summary.pdf".
                var file = new FileVariable
                {
                    ContentType = "application/pdf",
                    Extension = "pdf",
                    FieldName = ProductPlan.PlanCategory + " Policy Summary",
                    FileContent = GeneratedMotorSummaryPdf.Document,
                    FileName = SelectedProspect.FullName + "'s Vehicle Summary.pdf"
                };
                File1.Add(file);
                // The counter goes up by the documents each field name matched, so the search
                // stops only once every uploaded document has been found.
                if (DocumentCount < Documents.Count)
                {
                    // Field names must match exactly, including case. Example: uploads Vehicle
                    // License, Client Signature and Full Front View. The license brings the count
                    // to 1, ownership adds none and the front view brings it to 2. The signature
                    // matches no name searched here, so the count never reaches 3 and every later
                    // search still runs and finds nothing.
                    File3 = Documents.Where(x => x.FieldName == "Vehicle License").ToList();
                    DocumentCount += File3.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File4 = Documents.Where(x => x.FieldName == "Proof of Ownership").ToList();
                    DocumentCount += File4.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File5 = Documents.Where(x => x.FieldName == "Full Front View").ToList();
                    DocumentCount += File5.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File6 = Documents.Where(x => x.FieldName == "Full Back View").ToList();
                    DocumentCount += File6.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File7 = Documents.Where(x => x.FieldName == "Car Right Side View").ToList();
                    DocumentCount += File7.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File8 = Documents.Where(x => x.FieldName == "Car Left Side View").ToList();
                    DocumentCount += File8.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File9 = Documents.Where(x => x.FieldName == "Dashboard of Vehicle").ToList();
                    DocumentCount += File9.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File10 = Documents.Where(x => x.FieldName == "Vehicle Inspection Form").ToList();
                    DocumentCount += File10.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    File11 = Documents.Where(x => x.FieldName == "Vehicle Inspection Number").ToList();
                    DocumentCount += File11.Count;
                }
                if (DocumentCount < Documents.Count)
                {
                    try
                    {
                        File12 = Documents.Where(x => x.FieldName == "Proof of Rate Concession").ToList();
                        DocumentCount += File12.Count;
                    }
                    catch (Exception ex)
                    {

                    }

                }
                if (DocumentCount < Documents.Count)
                {
                    try
                    {
                        File13 = Documents.Where(x => x.FieldName == "User's Valuation Document").ToList();
                        DocumentCount += File13.Count;
                    }
                    catch (Exception ex)
                    {

                    }

                }
                if (DocumentCount < Documents.Count)
                {
                    try
                    {
                        // As the last search, this one does not add to the counter.
                        File14 = Documents.Where(x => x.FieldName == "Consent Form").ToList();
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // Image1 carries only the generated summary PDF.
                Image1[0] = File1;

                // None of these lists can be null here, since each starts empty and ToList returns
                // a list; every slot below is therefore filled, sometimes with an empty list.
                if (File3 != null)
                {
                    Image3[0] = File3;
                }
                if (File4 != null)
                {
                    Image4[0] = File4;
                }
                if (File5 != null)
                {
                    // The exterior view slots run front (0), back (1), right side (2) and left
                    // side (3), all sent under one field.
                    Image5[0] = File5;
                }

                if (File6 != null)
                {
                    Image5[1] = File6;
                }
                if (File7 != null)
                {
                    Image5[2] = File7;
                }
                if (File8 != null)
                {
                    Image5[3] = File8;
                }
                if (File9 != null)
                {
                    Image6[0] = File9;
                }
                if (File10 != null)
                {
                    Image7[0] = File10;
                }
                if (File11 != null)
                {
                    Image8[0] = File11;
                }
                if (File12 != null)
                {
                    Image9[0] = File12;
                }
                if (File13 != null)
                {
                    Image10[0] = File13;
                }
                if (File14 != null)
                {
                    Image11[0] = File14;
                }


                // Each array has a fixed positive length, so every one of these file variables is
                // created. Their names are the case form's file fields: the summary PDF goes to
                // "proposalForm", Vehicle License to "licenseCertificate" and Vehicle Inspection
                // Number to "vinNumber".
                if (Image1.Length > 0)
                {
                    caseV31 = new CaseVariable3
                    {
                        FileVariableName = "proposalForm",
                        VariableValues = Image1
                    };
                }
                if (Image3.Length > 0)
                {
                    caseV33 = new CaseVariable3
                    {
                        FileVariableName = "licenseCertificate",
                        VariableValues = Image3
                    };
                }
                if (Image4.Length > 0)
                {
                    caseV34 = new CaseVariable3
                    {
                        FileVariableName = "proofOfOwnership",
                        VariableValues = Image4
                    };
                }
                if (Image5.Length > 0)
                {
                    caseV35 = new CaseVariable3
                    {
                        FileVariableName = "exteriorView",
                        VariableValues = Image5
                    };
                }
                if (Image6.Length > 0)
                {
                    caseV36 = new CaseVariable3
                    {
                        FileVariableName = "dashboardView",
                        VariableValues = Image6
                    };
                }
                if (Image7.Length > 0)
                {
                    caseV37 = new CaseVariable3
                    {
                        FileVariableName = "inspectionForm",
                        VariableValues = Image7
                    };
                }
                if (Image8.Length > 0)
                {
                    caseV38 = new CaseVariable3
                    {
                        FileVariableName = "vinNumber",
                        VariableValues = Image8
                    };
                }
                if (Image9.Length > 0)
                {
                    caseV39 = new CaseVariable3
                    {
                        FileVariableName = "uploadMemo",
                        VariableValues = Image9
                    };
                }
                if (Image10.Length > 0)
                {
                    caseV40 = new CaseVariable3
                    {
                        FileVariableName = "proofOfValuation",
                        VariableValues = Image10
                    };
                }
                if (Image11.Length > 0)
                {
                    caseV41 = new CaseVariable3
                    {
                        FileVariableName = "consentForm",
                        VariableValues = Image11
                    };
                }

                // File variables are added in a fixed order: summary, license, ownership,
                // exterior, dashboard, inspection form, inspection number, memo, valuation,
                // consent.
                if (caseV31 != null)
                    caseVariable3List.Add(caseV31);
                if (caseV33 != null)
                    caseVariable3List.Add(caseV33);
                if (caseV34 != null)
                    caseVariable3List.Add(caseV34);
                if (caseV35 != null)
                    caseVariable3List.Add(caseV35);
                if (caseV36 != null)
                    caseVariable3List.Add(caseV36);
                if (caseV37 != null)
                    caseVariable3List.Add(caseV37);
                if (caseV38 != null)
                    caseVariable3List.Add(caseV38);
                if (caseV39 != null)
                    caseVariable3List.Add(caseV39);
                if (caseV40 != null)
                    caseVariable3List.Add(caseV40);
                if (caseV41 != null)
                    caseVariable3List.Add(caseV41);

                // For advisors this becomes the case's name in the request below; it stays empty
                // unless exactly one team manager is found.
                string TeamManagerName = string.Empty;
                // Most variables are sent in pairs: the value itself and a "_label" twin carrying
                // the same or display text.
                caseVariable.Add(new CaseVariable { VariableName = "pssInitiationDate", VariableValue = DateTime.Now.ToString("MM/dd/yyyy") });
                // Advisors are booked under their team manager, whose name and email fill the
                // agent and pss fields.
                if (LoggedAgent.IsAdvisor)
                {
                    var res = await _logical.GetTeamManagersDetailsByAgentcode(LoggedAgent.AgentCode);

                    // Exactly one team manager must be returned. With none or several, no agent,
                    // pss, username or agent email variables are added at all.
                    if (res.Count == 1)
                    {
                        var TeamManager = res.ToArray();
                        TeamManagerName = TeamManager[0].AgentName;
                        caseVariable.Add(new CaseVariable { VariableName = "agentName", VariableValue = TeamManager[0].AgentName });
                        caseVariable.Add(new CaseVariable { VariableName = "agentName_label", VariableValue = TeamManager[0].AgentName });
                        caseVariable.Add(new CaseVariable { VariableName = "pssName", VariableValue = TeamManager[0].AgentName });
                        caseVariable.Add(new CaseVariable { VariableName = "pssName_label", VariableValue = TeamManager[0].AgentName });
                        caseVariable.Add(new CaseVariable { VariableName = "pssEmailAddress", VariableValue = TeamManager[0].Email });
                        caseVariable.Add(new CaseVariable { VariableName = "pssEmailAddress_label", VariableValue = TeamManager[0].Email });
                        // Inside this block IsAdvisor is already true, so the first branch runs
                        // and the usernames are the team manager's name.
                        if (LoggedAgent.IsAdvisor)
                        {
                            caseVariable.Add(new CaseVariable { VariableName = "pssUsername", VariableValue = TeamManager[0].AgentName });
                            caseVariable.Add(new CaseVariable { VariableName = "username", VariableValue = TeamManager[0].AgentName });
                        }
                        else if (LoggedAgent.IsTeamManager)
                        {
                            caseVariable.Add(new CaseVariable { VariableName = "pssUsername", VariableValue = LoggedAgent.FullName });
                            caseVariable.Add(new CaseVariable { VariableName = "username", VariableValue = LoggedAgent.FullName });
                        }
                        else
                        {
                            caseVariable.Add(new CaseVariable { VariableName = "pssUsername", VariableValue = LoggedAgent.PssUsername });
                            caseVariable.Add(new CaseVariable { VariableName = "username", VariableValue = LoggedAgent.PssUsername });
                        }
                        caseVariable.Add(new CaseVariable { VariableName = "agentEmailAddress", VariableValue = TeamManager[0].Email });
                        caseVariable.Add(new CaseVariable { VariableName = "agentEmailAddress_label", VariableValue = TeamManager[0].Email });
                    }
                }
                else
                {
                    // For non-advisors the agent's own details are used. Team managers use their
                    // full name as username, and other agents their PssUsername.
                    caseVariable.Add(new CaseVariable { VariableName = "agentName", VariableValue = LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "agentName_label", VariableValue = LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "pssName", VariableValue = LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "pssName_label", VariableValue = LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "pssEmailAddress", VariableValue = LoggedAgent.EmailAddress });
                    caseVariable.Add(new CaseVariable { VariableName = "pssEmailAddress_label", VariableValue = LoggedAgent.EmailAddress });
                    caseVariable.Add(new CaseVariable { VariableName = "pssUsername", VariableValue = !LoggedAgent.IsTeamManager ? LoggedAgent.PssUsername : LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "username", VariableValue = !LoggedAgent.IsTeamManager ? LoggedAgent.PssUsername : LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "agentEmailAddress", VariableValue = LoggedAgent.EmailAddress });
                    caseVariable.Add(new CaseVariable { VariableName = "agentEmailAddress_label", VariableValue = LoggedAgent.EmailAddress });
                }
                // Customer values come from the prospect. Dates use MM/dd/yyyy, and gender follows
                // the same 0-is-Female rule as the display.
                caseVariable.Add(new CaseVariable { VariableName = "customerId", VariableValue = SelectedProspect.CustomerNumber });
                caseVariable.Add(new CaseVariable { VariableName = "customerId_label", VariableValue = SelectedProspect.CustomerNumber });
                caseVariable.Add(new CaseVariable { VariableName = "customerDateOfBirth", VariableValue = SelectedProspect.Birthdate.ToString("MM/dd/yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "customerDateOfBirth_label", VariableValue = SelectedProspect.Birthdate.ToString("MM/dd/yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "customerName", VariableValue = SelectedProspect.FullName });
                caseVariable.Add(new CaseVariable { VariableName = "customerName_label", VariableValue = SelectedProspect.FullName });
                caseVariable.Add(new CaseVariable { VariableName = "customerGender", VariableValue = SelectedProspect.Gender == 0 ? "Female" : "Male" });
                caseVariable.Add(new CaseVariable { VariableName = "customerGender_label", VariableValue = SelectedProspect.Gender == 0 ? "Female" : "Male" });
                caseVariable.Add(new CaseVariable { VariableName = "customerEmailAddress", VariableValue = SelectedProspect.Email });
                caseVariable.Add(new CaseVariable { VariableName = "customerEmailAddress_label", VariableValue = SelectedProspect.Email });
                caseVariable.Add(new CaseVariable { VariableName = "customerPhoneNumber", VariableValue = SelectedProspect.MobileNumber });
                caseVariable.Add(new CaseVariable { VariableName = "customerPhoneNumber_label", VariableValue = SelectedProspect.MobileNumber });
                caseVariable.Add(new CaseVariable { VariableName = "DateOfBirth", VariableValue = SelectedProspect.Birthdate.ToString("MM/dd/yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "DateOfBirth_label", VariableValue = SelectedProspect.Birthdate.ToString("MM/dd/yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "customerAgeNextBirthday", VariableValue = SelectedProspect.Age.ToString() });
                caseVariable.Add(new CaseVariable { VariableName = "customerAgeNextBirthday_label", VariableValue = SelectedProspect.Age.ToString() });
                // Sends the customer's nationality code when the lookup succeeded, otherwise the
                // fixed "1".
                caseVariable.Add(new CaseVariable { VariableName = "customerNationality", VariableValue = !Customer.IsSuccessful ? "1" : Customer.Result.Nationality.ToString() });
                // The label appends "n" to the country name, so "Nigeria" becomes "Nigerian". The
                // fixed fallback is used when no country was found, including a failed lookup.
                caseVariable.Add(new CaseVariable { VariableName = "customerNationality_label", VariableValue = Nationality?.Country != null ? Nationality.Country + "n" : "Nigerian" });
                // The class code is fixed. The policy type code is "7" only when the category is
                // exactly "Auto Plus"; any other category gives "48".
                caseVariable.Add(new CaseVariable { VariableName = "policyClass", VariableValue = "29" });
                caseVariable.Add(new CaseVariable { VariableName = "policyClass_label", VariableValue = "Motor" });
                caseVariable.Add(new CaseVariable { VariableName = "policyType", VariableValue = ProductPlan.PlanCategory == "Auto Plus" ? "7" : "48" });
                caseVariable.Add(new CaseVariable { VariableName = "policyType_label", VariableValue = ProductPlan.PlanCategory });
                caseVariable.Add(new CaseVariable { VariableName = "customerAddress", VariableValue = SelectedProspect.Address });
                caseVariable.Add(new CaseVariable { VariableName = "customerAddress_label", VariableValue = SelectedProspect.Address });
                caseVariable.Add(new CaseVariable { VariableName = "customerDeliveryAddress", VariableValue = SelectedProspect.Address });
                caseVariable.Add(new CaseVariable { VariableName = "customerDeliveryAddress_label", VariableValue = SelectedProspect.Address });
                caseVariable.Add(new CaseVariable { VariableName = "sbuNameChosen", VariableValue = LoggedAgent.SbuName });
                caseVariable.Add(new CaseVariable { VariableName = "sbuNameChosen_label", VariableValue = LoggedAgent.SbuName });
                caseVariable.Add(new CaseVariable { VariableName = "bookingType", VariableValue = "New" });
                caseVariable.Add(new CaseVariable { VariableName = "bookingType_label", VariableValue = "New" });
                caseVariable.Add(new CaseVariable { VariableName = "transactionType", VariableValue = "2" });
                caseVariable.Add(new CaseVariable { VariableName = "transactionType_label", VariableValue = "Agent" });
                caseVariable.Add(new CaseVariable { VariableName = "paymentChoiceOption", VariableValue = "PayStack" });
                caseVariable.Add(new CaseVariable { VariableName = "paymentChoiceOption_label", VariableValue = "PayStack" });
                caseVariable.Add(new CaseVariable { VariableName = "paymentChoiceOption", VariableValue = "Quote ID" });
                caseVariable.Add(new CaseVariable { VariableName = "paymentChoiceOption_label", VariableValue = "Quote ID" });
                // payNow is sent as "0", and enterQuoteId carries the quote id passed in from
                // GenerateQuoteId.
                caseVariable.Add(new CaseVariable { VariableName = "payNow", VariableValue = "0" });
                caseVariable.Add(new CaseVariable { VariableName = "enterQuoteId", VariableValue = quoteId });
                caseVariable.Add(new CaseVariable { VariableName = "agentCode", VariableValue = LoggedAgent.AgentCode });
                caseVariable.Add(new CaseVariable { VariableName = "agentCode_label", VariableValue = LoggedAgent.AgentCode });
                // Only advisors get the dsa fields, filled with their own name and sub-agent code.
                if (LoggedAgent.IsAdvisor)
                {
                    caseVariable.Add(new CaseVariable { VariableName = "dsaName", VariableValue = LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "dsaName_hidden", VariableValue = LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "dsaName_label", VariableValue = LoggedAgent.FullName });
                    caseVariable.Add(new CaseVariable { VariableName = "dsaCode", VariableValue = LoggedAgent.SubAgentCode });
                    caseVariable.Add(new CaseVariable { VariableName = "dsaCode_label", VariableValue = LoggedAgent.SubAgentCode });
                }
                caseVariable.Add(new CaseVariable { VariableName = "agentSBU", VariableValue = LoggedAgent.SbuName });
                caseVariable.Add(new CaseVariable { VariableName = "agentSBU_label", VariableValue = LoggedAgent.SbuName });
                // The branch name is looked up by code. If no branch is returned, reading
                // BranchName throws and the method returns false without an alert.
                caseVariable.Add(new CaseVariable { VariableName = "agentBranch", VariableValue = Branch.ToString() });
                PrideRel.Models.GenBizBranch branch = await _genBizBranchRepository.GetBranchByBranchCode(Branch);
                caseVariable.Add(new CaseVariable { VariableName = "agentBranch_label", VariableValue = branch.BranchName });
                caseVariable.Add(new CaseVariable { VariableName = "agentSBU", VariableValue = LoggedAgent.SbuName });
                caseVariable.Add(new CaseVariable { VariableName = "agentSBU_label", VariableValue = LoggedAgent.SbuName });
                caseVariable.Add(new CaseVariable { VariableName = "sbu", VariableValue = LoggedAgent.SBU });
                caseVariable.Add(new CaseVariable { VariableName = "sbu_label", VariableValue = LoggedAgent.SBU });
                // Dates are taken from the clock when the request is built. The end date is one
                // year less a day after the start, in both yyyy-MM-dd and the culture's long form
                // with weekday and month name.
                caseVariable.Add(new CaseVariable { VariableName = "insuranceStartDate", VariableValue = DateTime.Now.ToString("yyyy-MM-dd") });
                caseVariable.Add(new CaseVariable { VariableName = "insuranceStartDate_label", VariableValue = DateTime.Now.ToString("yyyy-MM-dd") });
                caseVariable.Add(new CaseVariable { VariableName = "insuranceStartDatechanged", VariableValue = DateTime.Now.ToString("dddd, dd MMMM yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "insuranceStartDatechanged_label", VariableValue = DateTime.Now.ToString("dddd, dd MMMM yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "insuranceEndDate", VariableValue = DateTime.Now.AddYears(1).AddDays(-1).ToString("yyyy-MM-dd") });
                caseVariable.Add(new CaseVariable { VariableName = "insuranceEndDate_label", VariableValue = DateTime.Now.AddYears(1).AddDays(-1).ToString("yyyy-MM-dd") });
                caseVariable.Add(new CaseVariable { VariableName = "insuranceEndDatechanged", VariableValue = DateTime.Now.AddYears(1).AddDays(-1).ToString("dddd, dd MMMM yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "insuranceEndDatechanged_label", VariableValue = DateTime.Now.AddYears(1).AddDays(-1).ToString("dddd, dd MMMM yyyy") });
                caseVariable.Add(new CaseVariable { VariableName = "datePaid", VariableValue = DateTime.Now.ToString("yyyy-MM-dd") });
                caseVariable.Add(new CaseVariable { VariableName = "datePaid_label", VariableValue = DateTime.Now.ToString("yyyy-MM-dd") });
                // Make and model are sent as ids in the value fields and as display names in the
                // labels.
                caseVariable.Add(new CaseVariable { VariableName = "carUse", VariableValue = SelectedMotorProduct.CarUse });
                caseVariable.Add(new CaseVariable { VariableName = "carUse_label", VariableValue = SelectedMotorProduct.CarUse });
                caseVariable.Add(new CaseVariable { VariableName = "carMakeInitiationForm", VariableValue = SelectedMotorProduct.MotorMakeId });
                caseVariable.Add(new CaseVariable { VariableName = "carMakeInitiationForm_label", VariableValue = SelectedMotorProduct.VehicleMake });
                caseVariable.Add(new CaseVariable { VariableName = "carModelInitiationForm", VariableValue = SelectedMotorProduct.MotorModelId });
                caseVariable.Add(new CaseVariable { VariableName = "carModelInitiationForm_label", VariableValue = SelectedMotorProduct.VehicleModel });
                caseVariable.Add(new CaseVariable { VariableName = "carValueInitiationForm", VariableValue = SelectedMotorProduct.VehicleValue });
                caseVariable.Add(new CaseVariable { VariableName = "carValueInitiationForm_label", VariableValue = SelectedMotorProduct.VehicleValue });
                caseVariable.Add(new CaseVariable { VariableName = "yearOfMakeInitiationForm", VariableValue = SelectedMotorProduct.VehicleYear });
                caseVariable.Add(new CaseVariable { VariableName = "yearOfMakeInitiationForm_label", VariableValue = SelectedMotorProduct.VehicleYear });
                // A CheckiMaxValue of 0 sends "1"/"Yes" for own valuation; any other value sends
                // "0"/"No".
                caseVariable.Add(new CaseVariable { VariableName = "useOwnValuation", VariableValue = SelectedMotorProduct.CheckiMaxValue == 0 ? "1" : "0" });
                caseVariable.Add(new CaseVariable { VariableName = "useOwnValuation_label", VariableValue = SelectedMotorProduct.CheckiMaxValue == 0 ? "Yes" : "No" });
                caseVariable.Add(new CaseVariable { VariableName = "personalValuationAmount", VariableValue = SelectedMotorProduct.VehicleValue });
                caseVariable.Add(new CaseVariable { VariableName = "personalValuationAmount_label", VariableValue = SelectedMotorProduct.VehicleValue });
                caseVariable.Add(new CaseVariable { VariableName = "plateNumber", VariableValue = SelectedMotorProduct.PlateNumber });
                caseVariable.Add(new CaseVariable { VariableName = "plateNumber_label", VariableValue = SelectedMotorProduct.PlateNumber });
                caseVariable.Add(new CaseVariable { VariableName = "chassisNumber", VariableValue = SelectedMotorProduct.ChassisNumber });
                caseVariable.Add(new CaseVariable { VariableName = "chassisNumber_label", VariableValue = SelectedMotorProduct.ChassisNumber });
                caseVariable.Add(new CaseVariable { VariableName = "engineNumber", VariableValue = SelectedMotorProduct.EngineNumber });
                caseVariable.Add(new CaseVariable { VariableName = "engineNumber_label", VariableValue = SelectedMotorProduct.EngineNumber });
                // The rate concession flag is sent as "1"/"Yes" when set, otherwise "0"/"No".
                caseVariable.Add(new CaseVariable { VariableName = "haveRateConcession", VariableValue = SelectedMotorProduct.IsRateConcession ? "1" : "0" });
                caseVariable.Add(new CaseVariable { VariableName = "haveRateConcession_label", VariableValue = SelectedMotorProduct.IsRateConcession ? "Yes" : "No" });
                caseVariable.Add(new CaseVariable { VariableName = "amountExpected", VariableValue = SelectedMotorProduct.Premium.ToString() });
                caseVariable.Add(new CaseVariable { VariableName = "amountExpected_label", VariableValue = SelectedMotorProduct.Premium.ToString() });
                caseVariable.Add(new CaseVariable { VariableName = "plateType", VariableValue = "" });
                caseVariable.Add(new CaseVariable { VariableName = "plateType_label", VariableValue = "" });

                // Sends the stored min and max valuation bounds and the Extra TPPD name, choice
                // and amount taken from Riders.
                caseVariable.Add(new CaseVariable { VariableName = "minimumChekiValue", VariableValue = SelectedMotorProduct.CheckiMinValue.ToString() });
                caseVariable.Add(new CaseVariable { VariableName = "maximumChekiValue", VariableValue = SelectedMotorProduct.CheckiMaxValue.ToString() });
                caseVariable.Add(new CaseVariable { VariableName = "extraTPPDOptionsName", VariableValue = Riders.ExtraTppdValue });
                caseVariable.Add(new CaseVariable { VariableName = "extraTPPDOptions", VariableValue = Riders.ExtraTppdChoice });
                caseVariable.Add(new CaseVariable { VariableName = "extraTPPDValues", VariableValue = Riders.ExtraTppdAmount.ToString() });
                // The region must match one of the four names exactly to pick a fixed group id;
                // any other value leaves it null, and that null is sent as policyProcessingGroup
                // and nextTeam.
                string PolicyProcessingGroup = null;
                if (LoggedAgent.PolicyProcessingRegion == "POLICY PROCESSING PORT HARCOURT")
                {
                    PolicyProcessingGroup = "1304974895e3a9f461c6041065414171";
                }
                else if (LoggedAgent.PolicyProcessingRegion == "POLICY PROCESSING LAGOS MAINLAND")
                {
                    PolicyProcessingGroup = "4529769715e3a9ec172e022081435946";
                }
                else if (LoggedAgent.PolicyProcessingRegion == "POLICY PROCESSING LAGOS ISLAND")
                {
                    PolicyProcessingGroup = "1214232255e3a9f18892691099992399";
                }
                else if (LoggedAgent.PolicyProcessingRegion == "POLICY PROCESSING ABUJA")
                {
                    PolicyProcessingGroup = "5721401305e3a9f30e3c5b9047544155";
                }
                // amountUtilised uses the plain number, while the summary amounts use "N0"
                // grouping, for example "125,000".
                caseVariable.Add(new CaseVariable { VariableName = "amountUtilised", VariableValue = SelectedMotorProduct.Premium.ToString() });
                caseVariable.Add(new CaseVariable { VariableName = "summaryAmountExpected", VariableValue = SelectedMotorProduct.Premium.ToString("N0") });
                caseVariable.Add(new CaseVariable { VariableName = "summaryAmountExpected_label", VariableValue = SelectedMotorProduct.Premium.ToString("N0") });

                caseVariable.Add(new CaseVariable { VariableName = "policyProcessingCenter", VariableValue = LoggedAgent.PolicyProcessingRegion });
                caseVariable.Add(new CaseVariable { VariableName = "policyProcessingCenterID", VariableValue = LoggedAgent.PolicyProcessingRegionID.ToString() });
                caseVariable.Add(new CaseVariable { VariableName = "policyProcessingOffice", VariableValue = LoggedAgent.PolicyProcessingRegion });
                caseVariable.Add(new CaseVariable { VariableName = "policyProcessingGroup", VariableValue = PolicyProcessingGroup });
                caseVariable.Add(new CaseVariable { VariableName = "taskName", VariableValue = "PSS initiates the Booking" });
                caseVariable.Add(new CaseVariable { VariableName = "nextTeam", VariableValue = PolicyProcessingGroup });
                // Builds a readable title from the plan category, the customer's full name and the
                // agent's full name.
                caseVariable.Add(new CaseVariable { VariableName = "case_label", VariableValue = $"Motor Policy - {ProductPlan.PlanCategory} Product Booking for {SelectedProspect.FullName} Initiated by {LoggedAgent.FullName}" });
                caseVariable.Add(new CaseVariable { VariableName = "policyProcessingGroup", VariableValue = PolicyProcessingGroup });
                // proUid and TASK carry the same identifiers sent as pro_uid and tas_uid in the
                // request below.
                caseVariable.Add(new CaseVariable { VariableName = "complianceGroup", VariableValue = "8690041485ac63b7817f9f1091811874" });
                caseVariable.Add(new CaseVariable { VariableName = "TASK", VariableValue = "4244014205dc19b9dc79329096519804" });
                caseVariable.Add(new CaseVariable { VariableName = "proUid", VariableValue = "2120949515dc1735e9f9569002437744" });
                // Four parallel arrays with one index per rider row: 0 Base Rate, 1 Excess Buy
                // Back, 2 Flood, 3 Car Tracker. Choice is "1" when the rider is selected and "0"
                // otherwise; Base Rate is always "1".
                string[] RiderNames = new string[4];
                string[] RiderValue = new string[4];
                string[] RiderChoice = new string[4];
                string[] RiderAmount = new string[4];

                RiderNames[0] = "Base Rate";
                RiderValue[0] = SelectedMotorProduct.BaseRate;
                RiderChoice[0] = "1";
                RiderAmount[0] = Riders.BaseRateAmount.ToString();
                RiderNames[1] = "Excess Buy Back";
                RiderValue[1] = Riders.EBB;
                RiderChoice[1] = Riders.IsEBB ? "1" : "0";
                RiderAmount[1] = Riders.EBBAmount.ToString();
                RiderNames[2] = "Flood";
                RiderValue[2] = Riders.Flood;
                RiderChoice[2] = Riders.IsFlood ? "1" : "0";
                RiderAmount[2] = Riders.FloodAmount.ToString();
                RiderNames[3] = "Car Tracker";
                RiderValue[3] = Riders.CarTracker;
                RiderChoice[3] = Riders.IsCarTracker ? "1" : "0";
                RiderAmount[3] = Riders.CarTrackerAmount.ToString();

                // Five grid rows: the loop fills rows 0 to 3 from the arrays, and row 4 holds
                // Extra Third-Party Property Damage with only a name and an amount.
                List<CaseVariable>[] RiderGrid = new List<CaseVariable>[5];
                List<CaseVariable2> MyRiders = new List<CaseVariable2>();

                // The arrays always have four entries, so the loop builds exactly four rows with
                // eight variables each.
                for (int i = 0; i < RiderNames?.Length; i++)
                {
                    List<CaseVariable> grid1 = new List<CaseVariable>();
                    grid1.Add(new CaseVariable { VariableName = "RIDER_NAME", VariableValue = RiderNames[i] });
                    grid1.Add(new CaseVariable { VariableName = "RIDER_NAME_Label", VariableValue = RiderNames[i] });
                    grid1.Add(new CaseVariable { VariableName = "RIDER_VALUE", VariableValue = RiderValue[i] });
                    grid1.Add(new CaseVariable { VariableName = "RIDER_VALUE_Label", VariableValue = RiderValue[i] });
                    grid1.Add(new CaseVariable { VariableName = "rider_choice", VariableValue = RiderChoice[i] });
                    grid1.Add(new CaseVariable { VariableName = "rider_choice_Label", VariableValue = RiderChoice[i] });
                    grid1.Add(new CaseVariable { VariableName = "total_amount", VariableValue = RiderAmount[i] });
                    grid1.Add(new CaseVariable { VariableName = "total_amount_Label", VariableValue = RiderAmount[i] });
                    RiderGrid[i] = grid1;
                }
                List<CaseVariable> grid2 = new List<CaseVariable>();
                grid2.Add(new CaseVariable { VariableName = "RIDER_NAME", VariableValue = "Extra Third-Party Property Damage" });
                grid2.Add(new CaseVariable { VariableName = "RIDER_NAME_Label", VariableValue = "Extra Third-Party Property Damage" });
                grid2.Add(new CaseVariable { VariableName = "total_amount", VariableValue = Riders.ExtraTppdAmount.ToString() });
                grid2.Add(new CaseVariable { VariableName = "total_amount_Label", VariableValue = Riders.ExtraTppdAmount.ToString() });
                RiderGrid[4] = grid2;
                // The whole rider table is sent as the single grid variable
                // "additionalRidersGrid".
                MyRiders.Add(new CaseVariable2 { VariableName = "additionalRidersGrid", VariableValues = RiderGrid });
                variables.caseVariable = caseVariable;
                variables.fileVariables = caseVariable3List;
                variables.gridVariable = MyRiders;
                string[] triggers = { "2890705415e5e3d1de893e1009149582", "7813792825e720bc7ba72e0095936663", "4151011815eb2cafbb13d55021208420" };

                // The case's name is the team manager's name for advisors, and the agent's full
                // name otherwise.
                var response = await _logical.CustomerCaseCreateAsync(new PMRequestParam
                {
                    name = LoggedAgent.IsAdvisor ? TeamManagerName : LoggedAgent.FullName,
                    pro_uid = "2120949515dc1735e9f9569002437744",
                    tas_uid = "4244014205dc19b9dc79329096519804",
                    triggers = triggers,
                    caseVariables = variables
                }
                 );
                // A non-null app_number is the only success test. It is stored as the plan's
                // CaseId, which the pay-later command then mails; the plan itself is saved by that
                // caller.
                if (response.app_number != null)
                {
                    CaseCreated = true;
                    ProductPlan.IsNotPolicyId = false;
                    ProductPlan.CaseId = response.app_number;
                    await _pageDialogService.DisplayAlertAsync("Successful", "A case has been created for booking this policy. Your case Id is " + response.app_number, "Ok");
                }
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!!!", "Case creation for this ploicy booking failed. Please check your network connection and try again. " + response.error.message.ToString(), "Cancel");
            }
            catch (Exception ex)
            {

            }
            // False unless an app_number came back, and also after any exception swallowed above.
            return CaseCreated;
        }
        /// <summary>
        /// Requests a quote id for the premium, copies it onto ProductPlan and mails it to the
        /// customer. The response is returned even when the mail fails, so the caller can go ahead
        /// with the booking.
        /// </summary>
        public async Task<QuoteIdDto> GenerateQuoteId()
        {
            QuoteIdDto quoteIdResponse = new QuoteIdDto();

            try
            {

                var mailRequest = new QuoteIdMailRequest();


                // The amount is the premium converted with the current culture and no grouping.
                // The policy type is "35-18-" plus the plan category, for example "35-18-Auto
                // Plus". Only the prospect's first name is sent as other names.
                var quoteIdRequest = new QuoteIdDto
                {
                    AgentCode = LoggedAgent.AgentCode,
                    Amount = Convert.ToString(SelectedMotorProduct.Premium),
                    IsMyIXNEZOSol = true,
                    Email = SelectedProspect.Email,
                    Surname = SelectedProspect.LastName,
                    OtherNames = SelectedProspect.FirstName,
                    Phone = SelectedProspect.MobileNumber,
                    PolicyType = "35-18-" + ProductPlan.PlanCategory
                };

                quoteIdResponse = await _logical.GetQuoteAsync(quoteIdRequest);
                // The quote id is stored on the plan before it is checked, so a failed request
                // clears any earlier one; the plan is saved by the caller, not here.
                ProductPlan.QuoteId = quoteIdResponse.QuoteId;

                // With a quote id, the plan is flagged as having one and the customer is mailed. A
                // failed mail only shows an alert and does not undo the quote.
                if (ProductPlan.QuoteId != null)
                {
                    ProductPlan.IsQuoteId = true;
                    ProductPlan.IsNotPolicyId = false;
                    mailRequest.CustomerName = SelectedProspect.FullName;
                    mailRequest.CustomerNumber = SelectedProspect.CustomerNumber;
                    mailRequest.EmailAddress = SelectedProspect.Email;
                    mailRequest.PolicyName = ProductPlan.PlanCategory;
                    mailRequest.QuoteId = ProductPlan.QuoteId;
                    var response = await _logical.QuoteIdMailAsync(mailRequest);
                    if (response)
                    {
                        await _pageDialogService.DisplayAlertAsync("Completed", "A Quote ID has been generated and sent to the customer's mail. Details to make payment are also in the sent mail", "Ok");
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlertAsync("Oooops!", "Mail not sent. Please retry", "Ok");
                    }
                }
                else if (ProductPlan.QuoteId == null)
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops!", "Quote ID generation failed. Please retry", "Ok");
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            // Returns the service's response, or the empty object created at the start if the call
            // threw before assigning it.
            return quoteIdResponse;
        }
    }
}
