using System;
using System.Collections.Generic;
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
    /// Edu-plan booking: the code-behind checks the contribution against its frequency's minimum
    /// and works out the annual premium, the life cover and the total; Proceed gets the benefits,
    /// sends the projection sheet and opens the life product summary.
    /// </summary>
    public class EduplanBookingPageViewModel : BindableBase, INavigationAware
    {
        readonly INavigationService _navigationService;
        readonly IPageDialogService _pageDialogService;
        readonly IProspectRepository _prospectRepository;
        readonly IProductPlansRepository _productPlanRepository;
        readonly IAgentRepository _agentRepository;
        readonly Logical _logical;

        private bool _isBusy;
        private string _customerName;
        private string _paymentFrequency;
        private decimal _contribution;
        private decimal _annualPremium;
        private decimal _lifeCoverValue;
        private decimal _totalPremium;
        private int _selectedPolicyDuration;
        private DelegateCommand _proceedCommand;

        public EduplanBookingPageViewModel(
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

        public bool IsBusy
        {
            get { return _isBusy; }
            set { SetProperty(ref _isBusy, value); }
        }
        public string CustomerName
        {
            get { return _customerName; }
            set { SetProperty(ref _customerName, value); }
        }
        /// <summary>The frequencies the contribution rule knows, each with its own minimum.</summary>
        public List<string> PaymentFrequencyList { get; } = new List<string> { "Annual", "Half yearly", "Quarterly", "Monthly" };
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
            set { SetProperty(ref _selectedPolicyDuration, value); }
        }

        public Prospect SelectedProspect { get; private set; }
        public ProductPlan ProductPlan { get; set; }
        public Agent LoggedAgent { get; set; }

        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                if (parameters.ContainsKey("ProspectId") && Guid.TryParse(parameters["ProspectId"].ToString(), out var prospectId))
                    SelectedProspect = await _prospectRepository.GetById(prospectId);
                if (parameters.ContainsKey("ProductPlanId") && Guid.TryParse(parameters["ProductPlanId"].ToString(), out var productPlanId))
                    ProductPlan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out var agentId))
                    LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                CustomerName = SelectedProspect?.FullName;
                PaymentFrequency = PaymentFrequencyList[0];
            }
            catch (Exception)
            {
            }
        }

        async void ExecuteProceedCommand()
        {
            if (Contribution <= 0 || SelectedPolicyDuration <= 0 || LifeCoverValue <= 0)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Please enter a valid contribution, policy duration and life cover", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                var benefit = await _logical.GetBenefitResponseAsync(new getMaxBenefitRequest
                {
                    PaymentFrequency = PaymentFrequency,
                    AnnualPremium = AnnualPremium,
                    PolicyDuration = SelectedPolicyDuration
                });
                if (benefit.IsSuccessful)
                {
                    var projectionSheet = await _logical.GenerateEppProjectionSheet(new EPPprojectionsheetRequest
                    {
                        CustomerName = SelectedProspect.FullName,
                        EmailAddress = SelectedProspect.Email,
                        PaymentFrequency = PaymentFrequency,
                        Contribution = Contribution,
                        AnnualPremium = AnnualPremium,
                        LifeCover = LifeCoverValue,
                        PolicyDuration = SelectedPolicyDuration,
                        MinimumBenefit = benefit.MinimumBenefit,
                        MaximumBenefit = benefit.MaximumBenefit
                    });
                    if (!projectionSheet.IsSuccessful)
                        await _pageDialogService.DisplayAlertAsync("Oooops!", "The projection sheet could not be sent to the customer's mail", "Ok");

                    var navigationParameter = new NavigationParameters();
                    navigationParameter.Add("ProspectId", SelectedProspect.Id);
                    navigationParameter.Add("ProductPlanId", ProductPlan.Id);
                    navigationParameter.Add("AgentId", LoggedAgent.Id);
                    navigationParameter.Add("LifeBooking", new AimsLifeBookingDto
                    {
                        AgentCode = LoggedAgent.AgentCode,
                        CustomerNumber = SelectedProspect.CustomerNumber,
                        CustomerName = SelectedProspect.FullName,
                        EmailAddress = SelectedProspect.Email,
                        ProductName = ProductPlan.PlanCategory,
                        PaymentFrequency = PaymentFrequency,
                        Premium = Contribution,
                        AnnualPremium = AnnualPremium,
                        LifeCover = LifeCoverValue,
                        TotalPremium = TotalPremium,
                        PolicyDuration = SelectedPolicyDuration,
                        PolicyStartDate = DateTime.Today
                    });
                    await _navigationService.NavigateAsync("LifeProductSummaryPage", navigationParameter);
                }
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!", benefit.Message ?? "The benefits could not be worked out. Please retry", "Ok");
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }
    }
}
