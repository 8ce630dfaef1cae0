/*
 * Base for pages that summarise one product plan. A subclass implements OnNavigatedTo, stores the
 * incoming parameters in _received and calls ShowPlan to fill the bindable name, policy type and
 * premium. Proceed then forwards ProspectId, ProductPlanId and AgentId from _received to the
 * product log.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// What the pay-later and AutoGo summary pages share: the plan's customer, product and
    /// premium, and Proceed, which returns to the product log with the ids the page was given.
    /// </summary>
    public abstract class PlanSummaryPageViewModel : BindableBase, INavigationAware
    {
        protected readonly INavigationService _navigationService;
        protected readonly IProspectRepository _prospectRepository;
        protected readonly IProductPlansRepository _productPlanRepository;
        /// <summary>
        /// Starts as an empty parameter set, so _received is not null before a subclass replaces
        /// it.
        /// </summary>
        protected INavigationParameters _received = new NavigationParameters();
        private string _fullName;
        private string _policyType;
        private string _premium;
        private DelegateCommand _proceedCommand;

        protected PlanSummaryPageViewModel(INavigationService navigationService, IProspectRepository prospectRepository, IProductPlansRepository productPlanRepository)
        {
            _navigationService = navigationService;
            _prospectRepository = prospectRepository;
            _productPlanRepository = productPlanRepository;
        }

        public string FullName { get => _fullName; set => SetProperty(ref _fullName, value); }
        public string PolicyType { get => _policyType; set => SetProperty(ref _policyType, value); }
        public string Premium { get => _premium; set => SetProperty(ref _premium, value); }

        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Abstract so each summary page decides how it finds its plan; the subclass is also where
        /// _received gets assigned.
        /// </summary>
        public abstract void OnNavigatedTo(INavigationParameters parameters);

        /// <summary>Shows the plan's customer, product and premium; gives back the customer.</summary>
        protected async Task<Prospect> ShowPlan(ProductPlan plan)
        {
            // The plan must not be null, since its ProspectId is read first. A prospect that is
            // not found gives a null FullName and a null return.
            var prospect = await _prospectRepository.GetById(plan.ProspectId);
            FullName = prospect?.FullName;
            PolicyType = plan.PlanCategory;
            // The premium shown is the plan's stored AmountPaid text, with no formatting.
            Premium = plan.AmountPaid;
            return prospect;
        }

        private async void ExecuteProceedCommand()
        {
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("ProspectId", _received["ProspectId"]);
            navigationParameter.Add("ProductPlanId", _received["ProductPlanId"]);
            navigationParameter.Add("AgentId", _received["AgentId"]);
            // The absolute path rebuilds the page stack, so back from the log does not return to
            // the summary.
            await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/ProductLogPage", navigationParameter);
        }
    }
}
