/*
 * Overrides Proceed from the shared life-contribution base: after checking the entered amounts it
 * asks the back office for the benefits, mails a projection sheet built from them, and opens the
 * life product summary with the booking details. A failed mailing of the sheet does not stop the
 * booking, but a failed benefit lookup does.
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
    /// Edu-plan booking: the code-behind checks the contribution against its frequency's minimum
    /// and works out the annual premium, the life cover and the total; Proceed gets the benefits,
    /// sends the projection sheet and opens the life product summary.
    /// </summary>
    public class EduplanBookingPageViewModel : LifeContributionPageViewModel
    {
        public EduplanBookingPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            Logical logical,
            IProspectRepository prospectRepository,
            IProductPlansRepository productPlanRepository,
            IAgentRepository agentRepository)
            : base(navigationService, pageDialogService, logical, prospectRepository, productPlanRepository, agentRepository)
        {
        }

        /// <summary>The frequencies the contribution rule knows, each with its own minimum.</summary>
        public override List<string> PaymentFrequencyList { get; } = new List<string> { "Annual", "Half yearly", "Quarterly", "Monthly" };

        protected override async void ExecuteProceedCommand()
        {
            // All three must be positive; zero or negative values stop here before any back-office
            // call.
            if (Contribution <= 0 || SelectedPolicyDuration <= 0 || LifeCoverValue <= 0)
            {
                await _pageDialogService.DisplayAlertAsync("Error", "Please enter a valid contribution, policy duration and life cover", "Ok");
                return;
            }
            IsBusy = true;
            try
            {
                // The benefit lookup uses the annual premium, not the per-payment contribution,
                // together with frequency and duration.
                var benefit = await _logical.GetBenefitResponseAsync(new getMaxBenefitRequest
                {
                    PaymentFrequency = PaymentFrequency,
                    AnnualPremium = AnnualPremium,
                    PolicyDuration = SelectedPolicyDuration
                });
                // On failure the back office's message is shown, or a retry prompt when it sent
                // none.
                if (benefit.IsSuccessful)
                {
                    // The sheet carries the lookup's minimum and maximum benefit, so it is only
                    // built after a successful lookup.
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
                    // A failed mailing is only reported; the booking still goes on to the summary.
                    if (!projectionSheet.IsSuccessful)
                        await _pageDialogService.DisplayAlertAsync("Oooops!", "The projection sheet could not be sent to the customer's mail", "Ok");

                    // The summary gets the per-payment contribution as Premium alongside the
                    // annual and total premiums, and the policy starts today.
                    await OpenLifeProductSummary(new AimsLifeBookingDto
                    {
                        PaymentFrequency = PaymentFrequency,
                        Premium = Contribution,
                        AnnualPremium = AnnualPremium,
                        LifeCover = LifeCoverValue,
                        TotalPremium = TotalPremium,
                        PolicyDuration = SelectedPolicyDuration,
                        PolicyStartDate = DateTime.Today
                    });
                }
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!", benefit.Message ?? "The benefits could not be worked out. Please retry", "Ok");
            }
            catch (Exception)
            {
            }
            // The empty catch swallows every exception, so this always runs and clears IsBusy, but
            // a failure gives the agent no message.
            IsBusy = false;
        }
    }
}
