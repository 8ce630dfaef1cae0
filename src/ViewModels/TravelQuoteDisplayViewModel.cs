/*
 * Shows a travel cover quote and lets the user go on to buy it. When the page is navigated to,
 * prospect, agent, product plan and travel product records are loaded from Guid ids in the
 * navigation parameters, and a cost response object is taken directly from the parameters.
 * InitializeDefaultValues then turns the loaded travel product and the response into bindable
 * display strings: destination, period, dates, premium, and four or five benefit label/value
 * pairs. The buy command needs these records to be loaded already, and forwards their ids to the
 * details page.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using System.Linq;

namespace PrideRel.ViewModels
{
    public class TravelQuoteDisplayViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlanRepository;
        private readonly IAgentRepository _agentRepository;
        private readonly ITravelProductRepository _travelProductRepository;

        #region Properties

        /// <summary>
        /// Set to true for the whole of OnNavigatedTo, and cleared after the try/catch, so the busy
        /// state ends even when loading fails.
        /// </summary>
        private bool _isBusy;
        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }

        /// <summary>
        /// Unlike the other models, this is passed in whole rather than as an id. If the key is
        /// absent it stays null, and InitializeDefaultValues stops at its first benefit line.
        /// </summary>
        public Models.TravelCostResponse TravelResponse { get; set; }

        public Prospect SelectedProspect { get; set; }

        public Agent LoggedAgent { get; set; }

        public ProductPlan ProductPlan { get; set; }

        public TravelProduct TravelProduct { get; set; }

        private string _destination;
        public string Destination { get => _destination; set => SetProperty(ref _destination, value); }

        private string _coverPeriod;
        public string CoverPeriod { get => _coverPeriod; set => SetProperty(ref _coverPeriod, value); }

        private string _coverDate;
        public string CoverDate
        {
            get => _coverDate;
            set => SetProperty(ref _coverDate, value);
        }

        /// <summary>
        /// Each label is paired by index with the value of the same ordinal: FirstBenefitLabel
        /// comes from BenefitName[0] and FirstBenefitValue from BenefitValue[0] of the first plan
        /// cost.
        /// </summary>
        private string _firstBenefitLabel;
        public string FirstBenefitLabel { get => _firstBenefitLabel; set => SetProperty(ref _firstBenefitLabel, value); }

        private string _secondBenefitLabel;
        public string SecondBenefitLabel { get => _secondBenefitLabel; set => SetProperty(ref _secondBenefitLabel, value); }

        private string _thirdBenefitLabel;
        public string ThirdBenefitLabel { get => _thirdBenefitLabel; set => SetProperty(ref _thirdBenefitLabel, value); }

        private string _fourthBenefitLabel;
        public string FourthBenefitLabel { get => _fourthBenefitLabel; set => SetProperty(ref _fourthBenefitLabel, value); }

        private string _travelCost;
        public string TravelCost { get => _travelCost; set => SetProperty(ref _travelCost, value); }

        private string _variant;
        public string Variant { get => _variant; set => SetProperty(ref _variant, value); }

        /// <summary>
        /// The fifth label and its value stay null unless both the name list and the value list
        /// have exactly five entries.
        /// </summary>
        private string _fifthBenefitLabel;
        public string FifthBenefitLabel { get => _fifthBenefitLabel; set => SetProperty(ref _fifthBenefitLabel, value); }
        

        private string _firstBenefitValue;
        public string FirstBenefitValue { get => _firstBenefitValue; set => SetProperty(ref _firstBenefitValue, value); }

        private string _secondBenefitValue;
        public string SecondBenefitValue { get => _secondBenefitValue; set => SetProperty(ref _secondBenefitValue, value); }

        private string _thirdBenefitValue;
        public string ThirdBenefitValue { get => _thirdBenefitValue; set => SetProperty(ref _thirdBenefitValue, value); }

        private string _fourthBenefitValue;
        public string FourthBenefitValue { get => _fourthBenefitValue; set => SetProperty(ref _fourthBenefitValue, value); }

        private string _fifthBenefitValue;
        public string FifthBenefitValue { get => _fifthBenefitValue; set => SetProperty(ref _fifthBenefitValue, value); }


        #endregion

        #region Commands

        private DelegateCommand _buyPlanCommand;

        /// <summary>
        /// The command is created once, on first read. It has no can-execute check, so the button
        /// is enabled even while loading is still running.
        /// </summary>
        public DelegateCommand BuyPlanCommand =>
            _buyPlanCommand ?? (_buyPlanCommand = new DelegateCommand(ExecuteBuyPlanCommand));

        #endregion
        public TravelQuoteDisplayViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IProspectRepository prospectRepository, IProductPlansRepository productPlansRepository, IAgentRepository agentRepository, ITravelProductRepository travelProductRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _prospectRepository = prospectRepository;
            _agentRepository = agentRepository;
            _productPlanRepository = productPlansRepository;
            _travelProductRepository = travelProductRepository;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// This is async void, so the caller does not wait for the loads. Every exception is
        /// therefore caught here rather than left to escape. A key that is missing or not a Guid
        /// just skips that load, and the property keeps its previous value.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                if (parameters.ContainsKey("ProspectId"))
                {
                    // ToString lets the parameter arrive either as a Guid or as its string form. A
                    // malformed id silently skips the load.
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
                    }
                }

                if (parameters.ContainsKey("TravelProductId"))
                {
                    if (Guid.TryParse(parameters["TravelProductId"].ToString(), out Guid _travelProductId))
                    {
                        TravelProduct = await _travelProductRepository.GetTravelProductById(_travelProductId);
                    }
                }

                if (parameters.ContainsKey("TravelResponse"))
                {
                    TravelResponse = parameters.GetValue<Models.TravelCostResponse>("TravelResponse");
                }
                
                // This runs only after all awaited loads finish, so the records are in place. Its
                // own failures are swallowed inside it, so the alert below reports only loading
                // errors.
                InitializeDefaultValues();
            }
            catch (Exception)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Unable to load the travel quote. Please retry.", "Ok");
            }

            IsBusy = false;
        }

        /// <summary>
        /// Fills the display properties in order from TravelProduct and TravelResponse. The first
        /// failure stops the rest: a null model, fewer than four benefit names or values, or an
        /// empty plan cost list. Properties assigned before that point keep their new values, later
        /// ones keep their old values, and no alert is shown.
        /// </summary>
        private void InitializeDefaultValues()
        {
            try
            {
                Destination = TravelProduct.Destination;
                // For example, a Duration of 7 gives "7 Days".
                CoverPeriod = TravelProduct.Duration + " Days";
                // Both dates use the current culture's full weekday and month names, joined by
                // "to" with two spaces on each side.
                CoverDate = TravelProduct.CoverStartDate.ToString("dddd, MMMM dd yyyy") + "  to  " + TravelProduct.CoverEndDate.ToString("dddd, MMMM dd yyyy");
                Variant = TravelProduct.Variant;
                // N0 rounds away the fraction and adds culture group separators, and ".00" is
                // fixed text. In a culture that groups with commas, 125000.6 becomes
                // "NGN125,001.00".
                TravelCost = "NGN" + TravelProduct.Premium.ToString("N0") + ".00";

                // Indexes 0 to 3 must exist. A shorter list throws here, and the labels and values
                // after this point stay unset.
                FirstBenefitLabel = TravelResponse.ReturnedObject.BenefitName[0];
                SecondBenefitLabel = TravelResponse.ReturnedObject.BenefitName[1];
                ThirdBenefitLabel = TravelResponse.ReturnedObject.BenefitName[2];
                FourthBenefitLabel = TravelResponse.ReturnedObject.BenefitName[3];

                // Values come only from the first TravelPlanCost entry. On an empty list
                // FirstOrDefault gives null, so reading BenefitValue throws and the catch below
                // takes it.
                FirstBenefitValue = TravelResponse.ReturnedObject.TravelPlanCost.FirstOrDefault().BenefitValue[0];
                SecondBenefitValue = TravelResponse.ReturnedObject.TravelPlanCost.FirstOrDefault().BenefitValue[1];
                ThirdBenefitValue = TravelResponse.ReturnedObject.TravelPlanCost.FirstOrDefault().BenefitValue[2];
                FourthBenefitValue = TravelResponse.ReturnedObject.TravelPlanCost.FirstOrDefault().BenefitValue[3];
                

                // The test is for exactly five entries, so six names or values also leave the
                // fifth pair empty.
                if (TravelResponse.ReturnedObject.BenefitName.Count() == 5 && TravelResponse.ReturnedObject.TravelPlanCost.FirstOrDefault().BenefitValue.Count() == 5)
                {
                    FifthBenefitLabel = TravelResponse.ReturnedObject.BenefitName[4];
                    FifthBenefitValue = TravelResponse.ReturnedObject.TravelPlanCost.FirstOrDefault().BenefitValue[4];
                }
            }
            catch (Exception)
            {
               
            }
            
        }

        /// <summary>
        /// Passes the ids of the loaded entities so the next page can reload them; if any entity
        /// failed to load, the null access throws, navigation does not happen and an error is shown.
        /// </summary>
        private async void ExecuteBuyPlanCommand()
        {
            try
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("ProspectId", SelectedProspect.Id);
                parameters.Add("AgentId", LoggedAgent.Id);
                parameters.Add("ProductPlanId", ProductPlan.Id);
                parameters.Add("TravelProductId", TravelProduct.Id);
                // Only the four ids are forwarded. The cost response and the formatted strings are
                // not passed on to the details page.
                await _navigationService.NavigateAsync("TravelDetailsPage", parameters);
            }
            catch (Exception)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Unable to open the travel details. Please retry.", "Ok");
            }
        }
    }
}
