using System;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>Shows the AutoGo booking just made; Proceed returns to the product log.</summary>
    public class AutoGoSumPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlanRepository;
        private INavigationParameters _received = new NavigationParameters();
        private string _fullName;
        private string _policyType;
        private string _policyId;
        private string _premium;
        private string _vehicle;
        private string _registrationNumber;
        private DateTime _startDate;
        private DelegateCommand _proceedCommand;

        public AutoGoSumPageViewModel(INavigationService navigationService, IProspectRepository prospectRepository, IProductPlansRepository productPlanRepository)
        {
            _navigationService = navigationService;
            _prospectRepository = prospectRepository;
            _productPlanRepository = productPlanRepository;
        }

        public string FullName { get => _fullName; set => SetProperty(ref _fullName, value); }
        public string PolicyType { get => _policyType; set => SetProperty(ref _policyType, value); }
        public string PolicyId { get => _policyId; set => SetProperty(ref _policyId, value); }
        public string Premium { get => _premium; set => SetProperty(ref _premium, value); }
        public string Vehicle { get => _vehicle; set => SetProperty(ref _vehicle, value); }
        public string RegistrationNumber { get => _registrationNumber; set => SetProperty(ref _registrationNumber, value); }
        public DateTime StartDate { get => _startDate; set => SetProperty(ref _startDate, value); }

        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                _received = parameters;
                var plan = await _productPlanRepository.GetProductPlanByProductPlanId(parameters.GetValue<Guid>("ProductPlanId"));
                var prospect = await _prospectRepository.GetById(plan.ProspectId);
                FullName = prospect?.FullName;
                PolicyType = plan.PlanCategory;
                PolicyId = plan.PolicyId;
                Premium = plan.AmountPaid;
                Vehicle = parameters.GetValue<string>("Vehicle");
                RegistrationNumber = parameters.GetValue<string>("RegistrationNumber");
                StartDate = parameters.GetValue<DateTime>("StartDate");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }

        private async void ExecuteProceedCommand()
        {
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("ProspectId", _received["ProspectId"]);
            navigationParameter.Add("ProductPlanId", _received["ProductPlanId"]);
            navigationParameter.Add("AgentId", _received["AgentId"]);
            await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/ProductLogPage", navigationParameter);
        }
    }
}
