/*
 * Drives a travel insurance quote page. On navigation it loads the prospect, agent and product
 * plan named by Guid parameters, derives a plan type from the plan's category and loads that plan
 * type's destinations. The user then picks a destination, which loads its variants, and enters a
 * duration, which sets the return date; they may also count extra travellers in four age groups,
 * and a search bar filters the destination list by prefix. The quote command checks these inputs
 * in a fixed order, builds a cost request and shows the returned premium. If the user proceeds, it
 * saves a travel product and navigates to the quote display, and most steps catch their own
 * exceptions and report them through dialogs.
 */
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Mvvm;
using System.Threading.Tasks;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Prism calls OnNavigatedTo with the page parameters through INavigationAware. Every bindable
    /// property here goes through SetProperty, which raises PropertyChanged only when the new value
    /// differs from the stored one.
    /// </summary>
    public class TravelQuotePageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IMediaManager _deviceManager;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlanRepository;
        private readonly IAgentRepository _agentRepository;
        private readonly IGenBizBranchRepository _genBizBranchRepository;
        private readonly ITravelProductRepository _travelProductRepository;
        /// <summary>
        /// Supplies the destination lists, the variant lists and the travel cost call; the
        /// repositories only load the prospect, agent and plan and save the finished travel
        /// product.
        /// </summary>
        private readonly Logical _logical;

        private bool _isBusy;
        private string _productType;

        public string ProductType
        {
            get => _productType;
            set => SetProperty(ref _productType, value);
        }

        private bool _toggledOption;
        private string _extensionText;

        private string _title;

        private string _selectedTravelVariant;
        private string _duration;
        private DateTime _returnDate;
        private DateTime _selectedDate;
        private DateTime _date;
        private string _comeBackDate;
        private List<TravelDestinations> _travelDestinations;
        private List<TravelVariants> _travelVariants;
        private string _travelDestination;
        private string _travelVariant;
        /// <summary>
        /// Set to 1, 2 or 3 from ProductType in InitializeDefaultValues. It is passed to every
        /// destination, variant and cost lookup, so it must be set before any of them runs.
        /// </summary>
        private int _selectedPlanTypeId;
        /// <summary>
        /// Initialised here so InitializeDefaultValues can add to it directly.
        /// TravelDestinationList later holds this same instance, so search filtering edits this
        /// collection too.
        /// </summary>
        private ObservableCollection<string> _myTravelDestinations = new ObservableCollection<string>();
        /// <summary>
        /// A plain List raises no collection events, so ExecuteChangeTravelDestinationCommand
        /// replaces the instance after refilling it so the binding refreshes.
        /// </summary>
        private List<string> _myTravelVariants = new List<string>();
        private ObservableCollection<string> _travelDestinationList;

        /// <summary>
        /// Set from TravelVariant by the switch in ExecuteGetQuoteCommand; a variant name not
        /// listed there leaves the previous value, which is null on the first quote.
        /// </summary>
        private string _planCode;
        /// <summary>
        /// Raw text of the four age group counts, parsed only when the toggle is on; an empty entry
        /// counts as zero.
        /// </summary>
        private string _firstAgeCategory;
        private string _secondAgeCategory;
        private string _thirdAgeCategory;
        private string _fourthAgeCategory;

        /// <summary>
        /// Parsed counts, reset to zero at the start of every quote so that nothing carries over
        /// from a previous attempt.
        /// </summary>
        private int _noOfFirstAgeCategory;
        private int _noOfSecondAgeCategory;
        private int _noOfThirdAgeCategory;
        private int _noOfFourthAgeCategory;
        /// <summary>
        /// Counts the prospect plus the four age group counts, so it is at least 1 whenever a quote
        /// is built.
        /// </summary>
        private int _no_of_travellers;
        private int _policyType;
        /// <summary>
        /// Unfiltered destination names that the search command filters from. They are kept apart
        /// because TravelDestinationList is cleared and refilled as the user types.
        /// </summary>
        private List<string> _originalTravelDestinationsList;

        /// <summary>
        /// Raised by navigation loading, variant loading and quoting, and cleared after each of
        /// their try/catch blocks.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public bool ToggledOption
        {
            get => _toggledOption;
            set => SetProperty(ref _toggledOption, value);
        }

        public string ExtensionText
        {
            get => _extensionText;
            set => SetProperty(ref _extensionText, value);
        }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        
        public string SelectedTravelVariant
        {
            get => _selectedTravelVariant;
            set => SetProperty(ref _selectedTravelVariant, value);
        }

        public string Duration
        {
            get => _duration;
            set => SetProperty(ref _duration, value);
        }

        /// <summary>
        /// ExecuteChangeDateCommand resets this to DateTime.MinValue before each recomputation, and
        /// ExecuteGetQuoteCommand treats MinValue as no valid duration entered.
        /// </summary>
        public DateTime ReturnDate
        {
            get => _returnDate;
            set => SetProperty(ref _returnDate, value);
        }

        public DateTime SelectedDate
        {
            get => _selectedDate;
            set => SetProperty(ref _selectedDate, value);
        }

        public DateTime Date
        {
            get => _date;
            set => SetProperty(ref _date, value);

        }

        /// <summary>
        /// Display text of ReturnDate in dd/MM/yyyy form, set only when the duration is within the
        /// plan's cap.
        /// </summary>
        public string ComeBackDate
        {
            get => _comeBackDate;
            set => SetProperty(ref _comeBackDate, value);

        }

        public string Destination { get; set; }

        public string Variant { get; set; }
        /// <summary>
        /// Selected destination name. Variant loading and quoting both find the TravelDestinations
        /// entry by exact equality with this value.
        /// </summary>
        public string TravelDestination
        {
            get => _travelDestination;
            set => SetProperty(ref _travelDestination, value);
        }
        /// <summary>
        /// Selected variant name. ExecuteGetQuoteCommand maps it to PlanCode and also stores it as
        /// both the variant and the policy type of the saved product.
        /// </summary>
        public string TravelVariant
        {
            get => _travelVariant;
            set => SetProperty(ref _travelVariant, value);
        }
        public List<TravelDestinations> TravelDestinations
        {
            get => _travelDestinations;
            set => SetProperty(ref _travelDestinations, value);
        }
        public List<TravelVariants> TravelVariants
        {
            get => _travelVariants;
            set => SetProperty(ref _travelVariants, value);
        }

        public ObservableCollection<string> MyTravelDestinations
        {
            get => _myTravelDestinations;
            set => SetProperty(ref _myTravelDestinations, value);
        }

        public List<string> MyTravelVariants
        {
            get => _myTravelVariants;
            set => SetProperty(ref _myTravelVariants, value);
        }

        public int SelectedPlanTypeId
        {
            get => _selectedPlanTypeId;
            set => SetProperty(ref _selectedPlanTypeId, value);
        }

        /// <summary>
        /// The list shown to the user; the search command clears and refills it in place, so it
        /// remains one instance.
        /// </summary>
        public ObservableCollection<string> TravelDestinationList
        {
            get => _travelDestinationList;
            set => SetProperty(ref _travelDestinationList, value);
        }

        public List<string> OriginalTravelDestinationsList
        {
            get => _originalTravelDestinationsList;
            set => SetProperty(ref _originalTravelDestinationsList, value);
        }

        public string PlanCode
        {
            get => _planCode;
            set => SetProperty(ref _planCode, value);
        }

        public string FirstAgeCategory
        {
            get => _firstAgeCategory;
            set => SetProperty(ref _firstAgeCategory, value);
        }

        public string SecondAgeCategory
        {
            get => _secondAgeCategory;
            set => SetProperty(ref _secondAgeCategory, value);
        }

        public string ThirdAgeCategory
        {
            get => _thirdAgeCategory;
            set => SetProperty(ref _thirdAgeCategory, value);
        }

        public string FourthAgeCategory
        {
            get => _fourthAgeCategory;
            set => SetProperty(ref _fourthAgeCategory, value);
        }

        public int NoOfFourthAgeCategory
        {
            get => _noOfFourthAgeCategory;
            set => SetProperty(ref _noOfFourthAgeCategory, value);
        }

        public int NoOfThirdAgeCategory
        {
            get => _noOfThirdAgeCategory;
            set => SetProperty(ref _noOfThirdAgeCategory, value);
        }

        public int NoOfSecondAgeCategory
        {
            get => _noOfSecondAgeCategory;
            set => SetProperty(ref _noOfSecondAgeCategory, value);
        }

        public int NoOfFirstAgeCategory
        {
            get => _noOfFirstAgeCategory;
            set => SetProperty(ref _noOfFirstAgeCategory, value);
        }

        public int NoOfTravellers
        {
            get => _no_of_travellers;
            set => SetProperty(ref _no_of_travellers, value);
        }

        public int PolicyType
        {
            get => _policyType;
            set => SetProperty(ref _policyType, value);
        }

        /// <summary>
        /// Loaded in OnNavigatedTo. ExecuteGetQuoteCommand reads its email, phone, age and personal
        /// details, so a missing or unparsable ProspectId leaves it null and quoting ends in the
        /// generic cost error.
        /// </summary>
        public Prospect SelectedProspect { get; set; }
        public Agent LoggedAgent { get; set; }
        public ProductPlan ProductPlan { get; set; }

        /// <summary>
        /// Each command is created on first read and cached in the private fields at the end of the
        /// class, so every binding gets the same instance.
        /// </summary>
        public DelegateCommand GetQuoteCommand => _getQuoteCommand ?? (_getQuoteCommand = new DelegateCommand(ExecuteGetQuoteCommand));

        public DelegateCommand ChangeDateCommand => _changeDateCommand ?? (_changeDateCommand = new DelegateCommand(ExecuteChangeDateCommand));

        public DelegateCommand ChangeTravelDestinationCommand => _changeTravelDestinationCommand ?? (_changeTravelDestinationCommand = new DelegateCommand(ExecuteChangeTravelDestinationCommand));

        public DelegateCommand ToggledCommand => _toggledCommand ?? (_toggledCommand = new DelegateCommand(ExecuteToggledCommand));

        #region -- constructors --
        public TravelQuotePageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMediaManager mediaManager, IProspectRepository prospectRepository,
                IProductPlansRepository productPlansRepository, IAgentRepository agentRepository, IGenBizBranchRepository genBizBranchRepository,
                ITravelProductRepository travelProductRepository, Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _deviceManager = mediaManager;
            _productPlanRepository = productPlansRepository;
            _prospectRepository = prospectRepository;
            _agentRepository = agentRepository;
            _genBizBranchRepository = genBizBranchRepository;
            _travelProductRepository = travelProductRepository;
            _logical = logical;
        }

        #endregion

        #region -- methods --
        
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Being async void, its exceptions cannot reach Prism, so all loading runs inside a try
        /// whose catch shows a retry alert.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Coming back from the quote display brings no parameters; the quote entered stays.
            if (!parameters.ContainsKey("ProductPlanId")) return;
            IsBusy = true;

            try
            {
                // Each id is parsed with Guid.TryParse, so a missing or malformed value silently
                // leaves the corresponding property as it was.
                if (parameters.ContainsKey("ProspectId"))
                {
                    if (Guid.TryParse(parameters["ProspectId"].ToString(), out Guid prospectId))
                    {
                        SelectedProspect = await _prospectRepository.GetById(prospectId);
                    }
                }

                if (parameters.ContainsKey("AgentId"))
                {
                    if (Guid.TryParse(parameters["AgentId"].ToString(), out Guid agentId))
                    {
                        LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                    }
                }

                if (parameters.ContainsKey("ProductPlanId"))
                {
                    if (Guid.TryParse(parameters["ProductPlanId"].ToString(), out Guid _productPlanId))
                    {
                        ProductPlan = await _productPlanRepository.GetProductPlanByProductPlanId(_productPlanId);
                        // ProductType selects the plan type and the duration caps. A null
                        // PlanCategory makes the Contains calls in InitializeDefaultValues throw,
                        // and that method swallows the exception.
                        ProductType = ProductPlan.PlanCategory;
                    }
                }
                // Must follow loading ProductPlan because it reads ProductType.
                await InitializeDefaultValues();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Unable to load the travel quote. Please retry.", "Ok");
            }

            // Reached both after success and after the handled failure, so the busy indicator
            // clears either way.
            IsBusy = false;

        }

        /// <summary>
        /// Sets and clears IsBusy itself, so IsBusy is already false when control returns to
        /// OnNavigatedTo.
        /// </summary>
        private async Task InitializeDefaultValues()
        {
            IsBusy = true;

            try
            {
                // SelectedDate starts at the current time, which is never earlier than
                // DateTime.Today, so the start date check in ExecuteGetQuoteCommand passes until
                // the user picks a past day.
                Date = DateTime.Today;
                SelectedDate = DateTime.Now;
                Title = "Travel";
                ExtensionText = "Please provide the number of the other individuals that fall in the groups below:";

                // A category containing "Gen" maps to 1, one containing "Stu" maps to 2, and
                // anything else maps to 3. The match is case-sensitive and "Gen" is tested first,
                // so a category containing both gets 1.
                if (ProductType.Contains("Gen"))
                {
                    SelectedPlanTypeId = 1;
                    TravelDestinations = await _logical.GetTravelDestinations(SelectedPlanTypeId);

                }
                else if (ProductType.Contains("Stu"))
                {
                    SelectedPlanTypeId = 2;
                    TravelDestinations = await _logical.GetTravelDestinations(SelectedPlanTypeId);
                }
                else
                {
                    SelectedPlanTypeId = 3;
                    TravelDestinations = await _logical.GetTravelDestinations(SelectedPlanTypeId);
                }

                // Each name goes into both lists: MyTravelDestinations is what gets shown and
                // filtered, while the new list stays untouched for search resets.
                var OriginalTravelDestinations = new List<string>();
                foreach (var travels in TravelDestinations)
                {
                    var Travels = travels.Destination;
                    MyTravelDestinations.Add(Travels);
                    OriginalTravelDestinations.Add(Travels);
                }

                // Assigns the same collection instance, not a copy.
                TravelDestinationList = MyTravelDestinations;
                OriginalTravelDestinationsList = OriginalTravelDestinations;
            }
            catch (Exception ex)
            {

            }

            IsBusy = false;
        }

        /// <summary>
        /// Recomputes ReturnDate from SelectedDate and Duration. ExecuteGetQuoteCommand checks the
        /// ReturnDate set here but never checks Duration against the cap, so this must run after
        /// the duration or start date changes.
        /// </summary>
        public async void ExecuteChangeDateCommand()
        {
            try
            {
                if (!string.IsNullOrEmpty(Duration) && SelectedDate != null)
                {
                    // Clearing ReturnDate to MinValue first means an over-cap duration leaves no
                    // stale return date for ExecuteGetQuoteCommand to accept.
                    DateTime MyReturn = new DateTime();
                    ReturnDate = Convert.ToDateTime(MyReturn);
                    // Convert.ToInt16 throws on non-numeric text or values outside -32768..32767,
                    // and the catch reports either case as an incorrect duration.
                    var ConvertedDuration = Convert.ToInt16(Duration);

                    // The cap is 731 days for a "Gen" plan, 365 for "Stu" and 45 otherwise. For
                    // example, "30" on a "Stu" plan sets ReturnDate 30 days after SelectedDate and
                    // formats it as dd/MM/yyyy, while "400" shows the 365-day alert instead.
                    if(ProductType.Contains("Gen"))
                    {
                        if (ConvertedDuration <= 731)
                        {
                            ReturnDate = SelectedDate.AddDays(ConvertedDuration);
                            ComeBackDate = ReturnDate.ToString("dd/MM/yyyy");
                        }
                        else             
                            await _pageDialogService.DisplayAlertAsync("Error", "Maximum duration of cover is 731 days", "Ok");
                    }
                    else if(ProductType.Contains("Stu"))
                    {
                        if (ConvertedDuration <= 365)
                        {
                            ReturnDate = SelectedDate.AddDays(ConvertedDuration);
                            ComeBackDate = ReturnDate.ToString("dd/MM/yyyy");
                        }
                        else
                            await _pageDialogService.DisplayAlertAsync("Error", "Maximum duration of cover is 365 days", "Ok");

                    }
                    else
                    {
                        if (ConvertedDuration <= 45)
                        {
                            ReturnDate = SelectedDate.AddDays(ConvertedDuration);
                            ComeBackDate = ReturnDate.ToString("dd/MM/yyyy");
                        }
                        else
                            await _pageDialogService.DisplayAlertAsync("Error", "Maximum duration of cover is 45 days", "Ok");

                    }
                }
            }
            catch (Exception ex)
            {
                var Errormessage = ex.Message.ToString();
                await _pageDialogService.DisplayAlertAsync("Error", "Duration input not correct", "Ok");
            }
        }

        /// <summary>
        /// Loads the variants for the chosen destination under the current plan type and publishes
        /// their names to MyTravelVariants.
        /// </summary>
        public async void ExecuteChangeTravelDestinationCommand()
        {
            IsBusy = true;
            try
            {
                // An exact, case-sensitive name match. If nothing matches, SelectedDestination is
                // null, the Id access throws and the empty catch leaves the previous variants in
                // place.
                var SelectedDestination = TravelDestinations.Where(x => x.Destination == TravelDestination).FirstOrDefault();
                TravelVariants = await _logical.GetTravelVariants(SelectedPlanTypeId, SelectedDestination.Id);

                MyTravelVariants.Clear();
                foreach (var Variants in TravelVariants)
                {
                    var variant = string.Empty;
                    variant = Variants.Variant;
                    MyTravelVariants.Add(variant);
                }

                // ToList creates a new instance, so SetProperty sees a different reference and
                // raises PropertyChanged for the bound picker.
                MyTravelVariants = MyTravelVariants.ToList();

            }
            catch (Exception ex)
            {

            }

            IsBusy = false;
        }

        /// <summary>
        /// Assigns ToggledOption its current value, so SetProperty raises nothing and
        /// ExecuteGetQuoteCommand reads whatever the switch binding last set.
        /// </summary>
        private void ExecuteToggledCommand()
        {
            if (ToggledOption)
                ToggledOption = true;
            else
                ToggledOption = false;
        }

        /// <summary>
        /// Filters the destinations shown as the user types, rebuilding TravelDestinationList in
        /// place from OriginalTravelDestinationsList.
        /// </summary>
        public System.Windows.Input.ICommand SearchBarTextChangeCommand => _searchBarTextChangeCommand ?? (_searchBarTextChangeCommand = new Xamarin.Forms.Command<string>((text) =>
        {
            try
            {
                // A case-insensitive prefix match using current-culture lowering, so typing "ge"
                // keeps every name beginning "Ge" or "ge". A null text throws on Length and is
                // swallowed, leaving the list unchanged.
                if (text.Length >= 1)
                {
                    var newDataList = OriginalTravelDestinationsList.Where(c => c.ToLower().StartsWith(text.ToLower())).ToList();

                    TravelDestinationList.Clear();
                    foreach (var list in newDataList)
                    {
                        TravelDestinationList.Add(list);
                    }
                }

                else if (text.Length <= 1)
                {
                    {
                        // Empty text reaches this branch. StartsWith with an empty string is true
                        // for every name, so the full list is restored, skipping null entries.
                        if (text.Length == 0)
                        {
                            var originalDataList = OriginalTravelDestinationsList.Where(e => e.ToLower().StartsWith(text.ToLower())).ToList();
                            TravelDestinationList.Clear();
                            foreach (var list in originalDataList)
                            {
                                if(list != null)
                                {
                                    TravelDestinationList.Add(list);
                                }
                            }
                        }
                        else
                        {
                            foreach (var originalDataList in OriginalTravelDestinationsList)
                            {
                                TravelDestinationList.Add(originalDataList);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var originalDataList in OriginalTravelDestinationsList)
                    {
                        TravelDestinationList.Add(originalDataList);
                    }
                }
            }
            catch (Exception)
            {

            }
        }));

        /// <summary>
        /// Checks the inputs, prices the quote and, once the user confirms, saves and navigates.
        /// Being async void, it handles every failure inside its own outer catch.
        /// </summary>
        private async void ExecuteGetQuoteCommand()
        {
            IsBusy = true;
            try
            {
                //Getting Number of Travellers in each Age Category 
                NoOfTravellers = 1;
                // Counts are reset before parsing, so a switched-off toggle or a cleared field
                // never sends travellers from an earlier quote.
                NoOfThirdAgeCategory = NoOfFourthAgeCategory = NoOfSecondAgeCategory = NoOfFirstAgeCategory = 0;

                //Getting Number of Travellers in each Age Category
                ExecuteToggledCommand();
                var ConditionsMet = true;

                // With the toggle on, at least one extra traveller is required. Each filled field
                // is parsed with Convert.ToInt16, so "2" and "1" in the first and third fields
                // give NoOfTravellers 1 + 2 + 1 = 4.
                if (ToggledOption)
                {
                    try
                    {
                        //Retrieving number of travellers in each Age group input by the user
                        if (!string.IsNullOrEmpty(FirstAgeCategory))
                        {
                            NoOfFirstAgeCategory = Convert.ToInt16(FirstAgeCategory);
                        }

                        if (!string.IsNullOrEmpty(SecondAgeCategory))
                        {
                            NoOfSecondAgeCategory = Convert.ToInt16(SecondAgeCategory);
                        }

                        if (!string.IsNullOrEmpty(ThirdAgeCategory))
                        {
                            NoOfThirdAgeCategory = Convert.ToInt16(ThirdAgeCategory);
                        }

                        if (!string.IsNullOrEmpty(FourthAgeCategory))
                        {
                            NoOfFourthAgeCategory = Convert.ToInt16(FourthAgeCategory);
                        }

                        NoOfTravellers = 1 + NoOfFirstAgeCategory + NoOfSecondAgeCategory + NoOfThirdAgeCategory + NoOfFourthAgeCategory;

                        // Empty or zero fields leave only the prospect, which fails the rule of at
                        // least one filled age bracket.
                        if (NoOfTravellers == 1)
                        {
                            ConditionsMet = false;
                        }

                    }
                    catch (Exception ex)
                    {
                        var error = ex.Message.ToString();
                        ConditionsMet = false;
                        // A parse failure also sets ConditionsMet to false. The validation chain
                        // below then shows its bracket alert after this one, unless the start date
                        // check fails first.
                        await _pageDialogService.DisplayAlertAsync("Error", "Please type in a valid number of person(s) in the age bracket fields", "Ok");
                    }
                }

                #region Error Validation

                // Checks run in this order and only the first failure is reported. SelectedDate is
                // compared with midnight today, so any time on today's date passes.
                if (SelectedDate < DateTime.Today)
                {
                    await _pageDialogService.DisplayAlertAsync("", "Travel Start Date cannot be earlier than current date", "Cancel");

                }

                else if (ConditionsMet == false)
                {
                    await _pageDialogService.DisplayAlertAsync("", "Please specify the number of travellers in at least one of the age brackets", "Ok");
                }
                else if (string.IsNullOrEmpty(Duration))
                {
                    await _pageDialogService.DisplayAlertAsync("", "Please specify the duration of your journey before proceeding", "Ok");
                }

                else if (string.IsNullOrEmpty(TravelDestination))
                {
                    await _pageDialogService.DisplayAlertAsync("", "Please select your destination", "Ok");

                }
                else if (string.IsNullOrEmpty(TravelVariant))
                {
                    await _pageDialogService.DisplayAlertAsync("", "Please select your preferred variant", "Ok");

                }
                else if (ReturnDate == DateTime.MinValue || string.IsNullOrEmpty(ComeBackDate) == true)
                {
                    // ReturnDate stays MinValue until ExecuteChangeDateCommand accepts a duration
                    // within the cap, so a duration typed without that command running fails here.
                    await _pageDialogService.DisplayAlertAsync("", "Please specify the duration of your stay before proceeding", "Ok");

                }
                else
                {
                    #endregion

                    #region Generate Number of Travellers

                // Maps each known variant name to the plan code sent for pricing. The match is
                // exact and case-sensitive, and an unlisted name keeps the previous PlanCode.
                switch (TravelVariant)
                        {
                            case "Worldwide (Traveller)":
                                PlanCode = "TRW";
                                break;

                            case "Worldwide 1 (Traveller)":
                                PlanCode = "TRW1";
                                break;

                            case "Family":
                                PlanCode = "FAM";
                                break;

                            case "Economy":
                                PlanCode = "ECO";
                                break;

                            case "Schegen":
                                PlanCode = "SCH";
                                break;

                            case "Worldwide 1 (Pearl)":
                                PlanCode = "PEW1";
                                break;

                            case "Worldwide (Pearl)":
                                PlanCode = "PEW";
                                break;

                            case "Pilgrimage Basic":
                                PlanCode = "PLB";
                                break;

                            case "Pilgrimage Plus":
                                PlanCode = "PLP";
                                break;

                            case "Pilgrimage Extra":
                                PlanCode = "PLE";
                                break;

                            case "Worldwide":
                                PlanCode = "STW";
                                break;

                            case "Worldwide 1":
                                PlanCode = "STW1";
                                break;
                        }


                        // The same exact name lookup used when loading variants. A null result
                        // throws on Id and ends in the generic cost error alert.
                        var SelectedDestination = TravelDestinations.Where(x => x.Destination == TravelDestination).FirstOrDefault();

                        // PolicyType is 1 for a lone traveller and 2 otherwise, and Duration is
                        // parsed again, this time with Convert.ToInt32.
                        TravelCostRequestModel travelCostRequest = new TravelCostRequestModel
                        {
                            Email = SelectedProspect.Email,
                            DestinationID = SelectedDestination.Id,
                            Duration = Convert.ToInt32(Duration),
                            PlanCode = PlanCode,
                            Phone = SelectedProspect.MobileNumber,
                            NoOfPerson = NoOfTravellers,
                            PolicyType = NoOfTravellers == 1 ? 1 : 2,
                            TravelInsuranceType = SelectedPlanTypeId
                        };

                        // Starts with the prospect's own age, then adds a fixed age per counted
                        // traveller: 18, 25, 70 and 77 for the first to fourth groups. In the
                        // example above this gives the prospect's age, 18, 18 and 70.
                        List<int> Ages = new List<int>();
                        Ages.Add(SelectedProspect.Age);

                        if (NoOfFirstAgeCategory != 0)
                        {
                            for (int i = 1; i <= NoOfFirstAgeCategory; i++)
                            {
                                Ages.Add(18);
                            }
                        }

                        if (NoOfSecondAgeCategory != 0)
                        {
                            for (int i = 1; i <= NoOfSecondAgeCategory; i++)
                            {
                                Ages.Add(25);
                            }
                        }

                        if (NoOfThirdAgeCategory != 0)
                        {
                            for (int i = 1; i <= NoOfThirdAgeCategory; i++)
                            {
                                Ages.Add(70);
                            }
                        }

                        if (NoOfFourthAgeCategory != 0)
                        {
                            for (int i = 1; i <= NoOfFourthAgeCategory; i++)
                            {
                                Ages.Add(77);
                            }
                        }

                        travelCostRequest.Ages = Ages;

                        #endregion

                        var response = await _logical.TravelCostAsync(travelCostRequest);

                        // A null response or a null ReturnedObject skips to the "check the
                        // details" alert rather than throwing.
                        if (response != null && response.ReturnedObject != null)
                        {
                            // Only the first plan cost is shown, formatted with N0 (grouped, no
                            // decimals) and ".00" appended, so 12500 appears as NGN12,500.00 under
                            // a culture that groups with commas.
                            var proceed = await _pageDialogService.DisplayAlertAsync("", "Premium payable for the selected combination: NGN" + response.ReturnedObject.TravelPlanCost.FirstOrDefault().PlanCost.ToString("N0") + ".00", "Proceed", "Cancel");

                        if (proceed)
                        {
                            // CoverEndDate and ReturnDate are recomputed from SelectedDate and
                            // Duration rather than copied from the ReturnDate property. The string
                            // PolicyType here receives the variant name, unlike the numeric policy
                            // type in the cost request.
                            var travelProduct = new TravelProduct
                            {
                                Id = Guid.NewGuid(),
                                ProductPlanId = ProductPlan.Id,
                                Address = SelectedProspect.Address,
                                EmailAddress = SelectedProspect.Email,
                                LastName = SelectedProspect.LastName,
                                FirstName = SelectedProspect.FirstName,
                                Nationality = SelectedProspect.Nationality,
                                MiddleName = SelectedProspect.MiddleName,
                                CoverStartDate = SelectedDate,
                                CoverEndDate = SelectedDate.AddDays(Convert.ToInt32(this.Duration)),
                                DateofBirth = SelectedProspect.Birthdate,
                                NoOfFirstAgeCategory = NoOfFirstAgeCategory,
                                NoOfSecondAgeCategory = NoOfSecondAgeCategory,
                                NoOfThirdAgeCategory = NoOfThirdAgeCategory,
                                NoOfFourthAgeCategory = NoOfFourthAgeCategory,
                                Gender = SelectedProspect.Gender == 1 ? "Male" : "Female",
                                Destination = TravelDestination,
                                No_of_Persons = NoOfTravellers.ToString(),
                                Variant = TravelVariant,
                                ReturnDate = SelectedDate.AddDays(Convert.ToInt32(Duration)),
                                Premium = response.ReturnedObject.TravelPlanCost.FirstOrDefault().PlanCost,
                                Duration = Duration,
                                PlanType = ProductType,
                                PhoneNumber = SelectedProspect.MobileNumber,
                                PolicyType = TravelVariant

                            };
                            // The id passed on below is the one generated for travelProduct, not
                            // one read from the saved result.
                            var savedProduct = await _travelProductRepository.SaveAsync(travelProduct);
                            NavigationParameters parameters = new NavigationParameters();
                            parameters.Add("ProspectId", SelectedProspect.Id);
                            // LoggedAgent must have been loaded on navigation, since its Id is
                            // read here.
                            parameters.Add("AgentId", LoggedAgent.Id);
                            parameters.Add("ProductPlanId", ProductPlan.Id);
                            parameters.Add("TravelProductId", travelProduct.Id);
                            // The full cost response travels with the four ids to the display
                            // page.
                            parameters.Add("TravelResponse", response);

                            await _navigationService.NavigateAsync("TravelQuoteDisplay", parameters);
                        }

                    }
                    else
                    {
                        // Reached when the cost service returns nothing usable.
                        await _pageDialogService.DisplayAlertAsync("Error", "Kindly check the details entered", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while building, pricing, saving or navigating ends here, and
                // IsBusy is cleared afterwards.
                await _pageDialogService.DisplayAlertAsync("Error", "Unable to get travel cost. Please retry.", "Ok");
            }


            IsBusy = false;
        }

        #endregion

        #region -- private helpers --
        /// <summary>
        /// Backing fields for the lazily created command properties; each stays null until its
        /// property is first read.
        /// </summary>
        private DelegateCommand _getQuoteCommand;
        private DelegateCommand _changeDateCommand;
        private DelegateCommand _changeTravelDestinationCommand;
        private DelegateCommand _toggledCommand;
        private System.Windows.Input.ICommand _searchBarTextChangeCommand;
        #endregion
    }
}
