/*
 * Extends the plan summary with the AutoGo booking. The plan is reloaded by its ProductPlanId and
 * shown through the base class. The policy number is then read from the stored plan, while
 * vehicle, registration and start date are taken straight from the navigation parameters the
 * booking page sent.
 */
using System;
using PrideRel.Services.Contracts;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>Shows the AutoGo booking just made; Proceed returns to the product log.</summary>
    public class AutoGoSumPageViewModel : PlanSummaryPageViewModel
    {
        private string _policyId;
        private string _vehicle;
        private string _registrationNumber;
        private DateTime _startDate;

        public AutoGoSumPageViewModel(INavigationService navigationService, IProspectRepository prospectRepository, IProductPlansRepository productPlanRepository)
            : base(navigationService, prospectRepository, productPlanRepository)
        {
        }

        public string PolicyId { get => _policyId; set => SetProperty(ref _policyId, value); }
        public string Vehicle { get => _vehicle; set => SetProperty(ref _vehicle, value); }
        public string RegistrationNumber { get => _registrationNumber; set => SetProperty(ref _registrationNumber, value); }
        public DateTime StartDate { get => _startDate; set => SetProperty(ref _startDate, value); }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Stored in the base class's field before anything else, so it is set even when
                // the loading below throws.
                _received = parameters;
                var plan = await _productPlanRepository.GetProductPlanByProductPlanId(parameters.GetValue<Guid>("ProductPlanId"));
                await ShowPlan(plan);
                // Read from the saved plan, where the booking page wrote the policy number before
                // navigating here.
                PolicyId = plan.PolicyId;
                Vehicle = parameters.GetValue<string>("Vehicle");
                RegistrationNumber = parameters.GetValue<string>("RegistrationNumber");
                StartDate = parameters.GetValue<DateTime>("StartDate");
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
    }
}
