using System;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Shows the quote of the plan named by ProductPlanId, with its customer; Proceed returns to
    /// the product log.
    /// </summary>
    public class PayLaterPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlanRepository;
        private INavigationParameters _received = new NavigationParameters();
        private bool _isBusy;
        private string _fullName;
        private string _customerNumber;
        private string _policyType;
        private string _premium;
        private string _quoteId;
        private DelegateCommand _proceedCommand;

        public PayLaterPageViewModel(INavigationService navigationService, IProspectRepository prospectRepository, IProductPlansRepository productPlanRepository)
        {
            _navigationService = navigationService;
            _prospectRepository = prospectRepository;
            _productPlanRepository = productPlanRepository;
        }

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        public string FullName { get => _fullName; set => SetProperty(ref _fullName, value); }
        public string CustomerNumber { get => _customerNumber; set => SetProperty(ref _customerNumber, value); }
        public string PolicyType { get => _policyType; set => SetProperty(ref _policyType, value); }
        public string Premium { get => _premium; set => SetProperty(ref _premium, value); }
        public string QuoteId { get => _quoteId; set => SetProperty(ref _quoteId, value); }

        public DelegateCommand ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand(ExecuteProceedCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                _received = parameters;
                if (Guid.TryParse(parameters["ProductPlanId"]?.ToString(), out var productPlanId))
                {
                    var plan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);
                    var prospect = await _prospectRepository.GetById(plan.ProspectId);
                    FullName = prospect?.FullName;
                    CustomerNumber = prospect?.CustomerNumber;
                    PolicyType = plan.PlanCategory;
                    Premium = plan.AmountPaid;
                    QuoteId = plan.QuoteId;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            IsBusy = false;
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
