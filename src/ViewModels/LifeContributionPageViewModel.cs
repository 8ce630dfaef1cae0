using System;
using System.Collections.Generic;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// What the life savings and edu-plan booking pages share: the contribution, its payment
    /// frequency and policy duration, and the annual premium, life cover and total their
    /// code-behind works out from them.
    /// </summary>
    public abstract class LifeContributionPageViewModel : LifeBookingPageViewModel
    {
        private string _customerName;
        private string _paymentFrequency;
        private decimal _contribution;
        private decimal _annualPremium;
        private decimal _lifeCoverValue;
        private decimal _totalPremium;
        private int _selectedPolicyDuration;

        protected LifeContributionPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            Logical logical,
            IProspectRepository prospectRepository,
            IProductPlansRepository productPlanRepository,
            IAgentRepository agentRepository)
            : base(navigationService, pageDialogService, logical, prospectRepository, productPlanRepository, agentRepository)
        {
        }

        public string CustomerName
        {
            get { return _customerName; }
            set { SetProperty(ref _customerName, value); }
        }
        /// <summary>The frequencies the page offers; the first is the one it starts with.</summary>
        public abstract List<string> PaymentFrequencyList { get; }
        public string PaymentFrequency
        {
            get { return _paymentFrequency; }
            set { SetProperty(ref _paymentFrequency, value); }
        }
        public decimal Contribution
        {
            get { return _contribution; }
            set { SetProperty(ref _contribution, value); }
        }
        public decimal AnnualPremium
        {
            get { return _annualPremium; }
            set { SetProperty(ref _annualPremium, value); }
        }
        public decimal LifeCoverValue
        {
            get { return _lifeCoverValue; }
            set { SetProperty(ref _lifeCoverValue, value); }
        }
        public decimal TotalPremium
        {
            get { return _totalPremium; }
            set { SetProperty(ref _totalPremium, value); }
        }
        public int SelectedPolicyDuration
        {
            get { return _selectedPolicyDuration; }
            // A duration chosen after the contribution gives the total the contribution's handler would.
            set { if (SetProperty(ref _selectedPolicyDuration, value)) TotalPremium = AnnualPremium * value; }
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Coming back from the summary brings no parameters; the figures entered stay.
            if (!parameters.ContainsKey("ProductPlanId")) return;
            try
            {
                await LoadProspectPlanAndAgent(parameters);
                CustomerName = SelectedProspect?.FullName;
                PaymentFrequency = PaymentFrequencyList[0];
            }
            catch (Exception)
            {
            }
        }
    }
}
