/*
 * Shows a pay-later plan's summary. It keeps the navigation parameters for the base Proceed
 * command, loads the plan named by ProductPlanId, and fills the shared summary plus the customer
 * number and quote id.
 */
using System;
using PrideRel.Services.Contracts;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Shows the quote of the plan named by ProductPlanId, with its customer; Proceed returns to
    /// the product log.
    /// </summary>
    public class PayLaterPageViewModel : PlanSummaryPageViewModel
    {
        private bool _isBusy;
        private string _customerNumber;
        private string _quoteId;

        public PayLaterPageViewModel(INavigationService navigationService, IProspectRepository prospectRepository, IProductPlansRepository productPlanRepository)
            : base(navigationService, prospectRepository, productPlanRepository)
        {
        }

        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        public string CustomerNumber { get => _customerNumber; set => SetProperty(ref _customerNumber, value); }
        public string QuoteId { get => _quoteId; set => SetProperty(ref _quoteId, value); }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                // Stored before any lookup, so Proceed can pass the same ids on even when the plan
                // cannot be loaded.
                _received = parameters;
                // The null-conditional makes a missing or null value fail the parse, which leaves
                // the summary empty.
                if (Guid.TryParse(parameters["ProductPlanId"]?.ToString(), out var productPlanId))
                {
                    var plan = await _productPlanRepository.GetProductPlanByProductPlanId(productPlanId);
                    // ShowPlan returns the prospect it loaded, which supplies the customer number;
                    // a prospect that is not found leaves it null.
                    CustomerNumber = (await ShowPlan(plan))?.CustomerNumber;
                    QuoteId = plan.QuoteId;
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            IsBusy = false;
        }
    }
}
