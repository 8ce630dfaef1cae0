/*
 * Holds the services, busy flag, prospect, plan and agent that the life booking view models share,
 * and leaves OnNavigatedTo and Proceed to each subclass. A subclass first calls
 * LoadProspectPlanAndAgent with the navigation parameters. Only after that can PlanParameters and
 * OpenLifeProductSummary run, since both read all three loaded objects. OpenLifeProductSummary
 * stamps the booking with agent, customer and product details and passes it on alongside the same
 * three ids.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// What the life booking pages and the life product summary share: the prospect, plan and
    /// agent the navigation names, and Proceed. A booking page hands its booking on to the
    /// life product summary.
    /// </summary>
    public abstract class LifeBookingPageViewModel : BindableBase, INavigationAware
    {
        protected readonly INavigationService _navigationService;
        protected readonly IPageDialogService _pageDialogService;
        protected readonly IProspectRepository _prospectRepository;
        protected readonly IProductPlansRepository _productPlanRepository;
        protected readonly IAgentRepository _agentRepository;
        protected readonly Logical _logical;

        private bool _isBusy;
        private DelegateCommand _proceedCommand;

        protected LifeBookingPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            Logical logical,
            IProspectRepository prospectRepository,
            IProductPlansRepository productPlanRepository,
            IAgentRepository agentRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
            _prospectRepository = prospectRepository;
            _productPlanRepository = productPlanRepository;
            _agentRepository = agentRepository;
        }

        /// <summary>
        /// Bound to the page's busy state; SetProperty raises the change notification only when the
        /// value actually changes.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }

        public Prospect SelectedProspect { get; private set; }
        public ProductPlan ProductPlan { get; set; }
        public Agent LoggedAgent { get; set; }

        /// <summary>
        /// Created on first read and reused afterwards, so every binding gets the same command,
        /// which runs the subclass's Proceed.
        /// </summary>
        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        /// <summary>
        /// Leaving the page needs no cleanup here.
        /// </summary>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public abstract void OnNavigatedTo(INavigationParameters parameters);

        protected abstract void ExecuteProceedCommand();

        /// <summary>Loads the prospect, the plan and the agent whose ids the navigation hands on.</summary>
        protected async Task LoadProspectPlanAndAgent(INavigationParameters parameters)
        {
            // A missing key, or a value that does not parse as a GUID, leaves the property as it
            // was, which is null on a first visit. The ids that PlanParameters adds are read back
            // through ToString, so they round-trip here.
            if (parameters.ContainsKey("ProspectId") && Guid.TryParse(parameters["ProspectId"].ToString(), out var prospectId))
                SelectedProspect = await _prospectRepository.GetById(prospectId);
            if (parameters.ContainsKey("ProductPlanId") && Guid.TryParse(parameters["ProductPlanId"].ToString(), out var productPlanId))
                ProductPlan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);
            if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
        }

        /// <summary>The prospect's, the plan's and the agent's ids for the next page.</summary>
        protected NavigationParameters PlanParameters()
        {
            var navigationParameter = new NavigationParameters();
            // Requires all three objects to be loaded; a null one throws here.
            navigationParameter.Add("ProspectId", SelectedProspect.Id);
            navigationParameter.Add("ProductPlanId", ProductPlan.Id);
            navigationParameter.Add("AgentId", LoggedAgent.Id);
            return navigationParameter;
        }

        /// <summary>Fills in the booking's agent, customer and product and opens the life product summary with it.</summary>
        protected async Task OpenLifeProductSummary(AimsLifeBookingDto booking)
        {
            // The caller's booking is changed in place, and that same object travels under
            // LifeBooking, so the summary sees these fields already filled.
            booking.AgentCode = LoggedAgent.AgentCode;
            booking.CustomerNumber = SelectedProspect.CustomerNumber;
            booking.CustomerName = SelectedProspect.FullName;
            booking.EmailAddress = SelectedProspect.Email;
            // The plan category becomes the product name; the summary chooses the certificate by
            // that same category.
            booking.ProductName = ProductPlan.PlanCategory;
            var navigationParameter = PlanParameters();
            navigationParameter.Add("LifeBooking", booking);
            await _navigationService.NavigateAsync("LifeProductSummaryPage", navigationParameter);
        }
    }
}
