/*
 * Checks the entered contribution and policy duration, then asks the business layer for a life
 * savings quote. On success it builds a booking from the page's figures and hands it to the life
 * product summary. The prospect, plan and agent come from the base classes' navigation loading.
 */
using System;
using System.Collections.Generic;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Life savings booking: the code-behind works out the annual premium, the life cover and the
    /// total from the contribution; Proceed gets the quote and opens the life product summary.
    /// </summary>
    public class LifeSavingsBookingPageViewModel : LifeContributionPageViewModel
    {
        /// <summary>
        /// Passes every dependency straight to the contribution base.
        /// </summary>
        public LifeSavingsBookingPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            Logical logical,
            IProspectRepository prospectRepository,
            IProductPlansRepository productPlanRepository,
            IAgentRepository agentRepository)
            : base(navigationService, pageDialogService, logical, prospectRepository, productPlanRepository, agentRepository)
        {
        }

        /// <summary>Monthly, or any other frequency, which the contribution rule counts as two payments a year.</summary>
        public override List<string> PaymentFrequencyList { get; } = new List<string> { "Monthly", "Half yearly" };

        protected override async void ExecuteProceedCommand()
        {
            // Both figures must be positive. A zero contribution or duration stops here with an
            // alert, and the busy flag is never set.
            if (Contribution <= 0 || SelectedPolicyDuration <= 0)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Please enter a valid contribution and policy duration", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // The quote request needs the loaded agent and prospect; a null one throws into
                // the catch below.
                var quote = await _logical.GetLifeSavingsQuote(new LifeSavingsRequest
                {
                    AgentCode = LoggedAgent.AgentCode,
                    CustomerNumber = SelectedProspect.CustomerNumber,
                    PaymentFrequency = PaymentFrequency,
                    Contribution = Contribution,
                    PolicyDuration = SelectedPolicyDuration
                });
                // Only the QuoteId comes from the quote. The premium, annual premium, cover and
                // total are the figures already on the page, and the contribution becomes the
                // booking's Premium.
                if (quote.IsSuccessful)
                    await OpenLifeProductSummary(new AimsLifeBookingDto
                    {
                        QuoteId = quote.QuoteId,
                        PaymentFrequency = PaymentFrequency,
                        Premium = Contribution,
                        AnnualPremium = AnnualPremium,
                        LifeCover = LifeCoverValue,
                        TotalPremium = TotalPremium,
                        PolicyDuration = SelectedPolicyDuration,
                        PolicyStartDate = DateTime.Today
                    });
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!", quote.Message ?? "The quote could not be generated. Please retry", "Ok");
            }
            catch (Exception)
            {
            }
            // Runs after the success, refusal and exception paths alike, clearing the busy flag.
            IsBusy = false;
        }
    }
}
