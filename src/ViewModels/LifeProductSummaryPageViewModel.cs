using System;
using System.Collections.ObjectModel;
using System.Linq;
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
    /// Shows the life booking a booking page handed on (product, premium, cover) with its
    /// beneficiaries; Proceed books the policy, has the product's certificate sent, keeps the
    /// policy id and the mail flag on the plan and returns to the product log.
    /// </summary>
    public class LifeProductSummaryPageViewModel : BindableBase, INavigationAware
    {
        readonly INavigationService _navigationService;
        readonly IPageDialogService _pageDialogService;
        readonly IProspectRepository _prospectRepository;
        readonly IProductPlansRepository _productPlanRepository;
        readonly IAgentRepository _agentRepository;
        readonly Logical _logical;

        private bool _isBusy;
        private AimsLifeBookingDto _booking;
        private string _beneficiaryName;
        private string _beneficiaryType;
        private DelegateCommand _addBeneficiaryCommand;
        private DelegateCommand _proceedCommand;

        public LifeProductSummaryPageViewModel(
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
        public AimsLifeBookingDto Booking
        {
            get { return _booking; }
            set { SetProperty(ref _booking, value); }
        }
        public ObservableCollection<Beneficiary> Beneficiaries { get; } = new ObservableCollection<Beneficiary>();
        public string BeneficiaryName
        {
            get { return _beneficiaryName; }
            set { SetProperty(ref _beneficiaryName, value); }
        }
        public string BeneficiaryType
        {
            get { return _beneficiaryType; }
            set { SetProperty(ref _beneficiaryType, value); }
        }

        public Prospect SelectedProspect { get; private set; }
        public ProductPlan ProductPlan { get; set; }
        public Agent LoggedAgent { get; set; }

        public DelegateCommand AddBeneficiaryCommand => _addBeneficiaryCommand ?? (_addBeneficiaryCommand = new DelegateCommand(ExecuteAddBeneficiaryCommand));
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
                if (parameters.ContainsKey("LifeBooking"))
                    Booking = parameters["LifeBooking"] as AimsLifeBookingDto;
            }
            catch (Exception)
            {
            }
        }

        void ExecuteAddBeneficiaryCommand()
        {
            if (string.IsNullOrWhiteSpace(BeneficiaryName) || string.IsNullOrWhiteSpace(BeneficiaryType)) return;
            Beneficiaries.Add(new Beneficiary { FullName = BeneficiaryName, Type = BeneficiaryType });
            BeneficiaryName = null;
            BeneficiaryType = null;
        }

        async void ExecuteProceedCommand()
        {
            IsBusy = true;
            try
            {
                Booking.Beneficiaries = Beneficiaries.ToList();
                var booked = await _logical.BookLifePolicy(Booking);
                if (booked.IsSuccessful)
                {
                    ProductPlan.PolicyId = booked.PolicyId;
                    ProductPlan.IsPolicyId = true;
                    ProductPlan.IsNotPolicyId = false;
                    var certificate = await SendCertificate(booked.PolicyId);
                    ProductPlan.IsMailSent = certificate.IsSuccessful;
                    ProductPlan.IsNotMailSent = !certificate.IsSuccessful;
                    await _productPlanRepository.UpdateAsync(ProductPlan);
                    await _pageDialogService.DisplayAlertAsync("Successful", "The policy has been booked. Your policy Id is " + booked.PolicyId
                        + (certificate.IsSuccessful ? ". The certificate has been sent to the customer's mail" : ". The certificate could not be sent; please resend it from the product log"), "Ok");

                    var navigationParameter = new NavigationParameters();
                    navigationParameter.Add("ProspectId", SelectedProspect.Id);
                    navigationParameter.Add("ProductPlanId", ProductPlan.Id);
                    navigationParameter.Add("AgentId", LoggedAgent.Id);
                    await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/ProductLogPage", navigationParameter);
                }
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!", booked.Message ?? "The policy could not be booked. Please retry", "Ok");
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        /// <summary>The certificate call for the plan's product.</summary>
        Task<GeneralBizPdfCertResponse> SendCertificate(string policyId)
        {
            switch (ProductPlan.PlanCategory)
            {
                case "Life Savings":
                    return _logical.LifeSavingsCertificate(new LifeSavingPdfCertRequest
                    {
                        PolicyId = policyId, CustomerName = Booking.CustomerName, EmailAddress = Booking.EmailAddress, PaymentFrequency = Booking.PaymentFrequency,
                        Premium = Booking.Premium, LifeCover = Booking.LifeCover, TotalPremium = Booking.TotalPremium, PolicyDuration = Booking.PolicyDuration, Beneficiaries = Booking.Beneficiaries
                    });
                case "Edu Plan":
                    return _logical.EduPlanCertificate(new EduPlanPdfCertRequest
                    {
                        PolicyId = policyId, CustomerName = Booking.CustomerName, EmailAddress = Booking.EmailAddress, PaymentFrequency = Booking.PaymentFrequency,
                        Premium = Booking.Premium, LifeCover = Booking.LifeCover, TotalPremium = Booking.TotalPremium, PolicyDuration = Booking.PolicyDuration, Beneficiaries = Booking.Beneficiaries
                    });
                default:
                    return _logical.InstantPlanCertificate(new InstantPlanPdfCertRequest
                    {
                        PolicyId = policyId, CustomerName = Booking.CustomerName, EmailAddress = Booking.EmailAddress, PaymentFrequency = Booking.PaymentFrequency,
                        Premium = Booking.Premium, LifeCover = Booking.LifeCover, TotalPremium = Booking.TotalPremium, PolicyDuration = Booking.PolicyDuration, Beneficiaries = Booking.Beneficiaries
                    });
            }
        }
    }
}
