/*
 * Receives a booking from a life booking page, lets the agent add beneficiaries, and on Proceed
 * books the policy through the shared business layer. The booking arrives under LifeBooking
 * together with the prospect, plan and agent ids, which the base class loads. A successful booking
 * writes the policy id and premium onto the loaded plan, requests the certificate matching the
 * plan category, saves the plan and returns to the product log with the same ids. A refused
 * booking shows the back office's message and stays on the page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Shows the life booking a booking page handed on (product, premium, cover) with its
    /// beneficiaries; Proceed books the policy, has the product's certificate sent, keeps the
    /// policy id and the premium on the plan and returns to the product log.
    /// </summary>
    public class LifeProductSummaryPageViewModel : LifeBookingPageViewModel
    {
        private AimsLifeBookingDto _booking;
        private string _beneficiaryName;
        private string _beneficiaryType;
        private DelegateCommand _addBeneficiaryCommand;

        public LifeProductSummaryPageViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            Logical logical,
            IProspectRepository prospectRepository,
            IProductPlansRepository productPlanRepository,
            IAgentRepository agentRepository)
            : base(navigationService, pageDialogService, logical, prospectRepository, productPlanRepository, agentRepository)
        {
        }

        public AimsLifeBookingDto Booking
        {
            get { return _booking; }
            set { SetProperty(ref _booking, value); }
        }
        /// <summary>
        /// Get-only, so bound lists keep observing the same collection for the page's whole life.
        /// </summary>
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

        public DelegateCommand AddBeneficiaryCommand => _addBeneficiaryCommand ?? (_addBeneficiaryCommand = new DelegateCommand(ExecuteAddBeneficiaryCommand));

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                // Any exception while loading or reading the booking is caught, and the page keeps
                // whatever was set so far.
                await LoadProspectPlanAndAgent(parameters);
                // The as cast yields null rather than throwing when the value is not an
                // AimsLifeBookingDto.
                if (parameters.ContainsKey("LifeBooking"))
                    Booking = parameters["LifeBooking"] as AimsLifeBookingDto;
            }
            catch (Exception)
            {
            }
        }

        void ExecuteAddBeneficiaryCommand()
        {
            // Both name and type must be non-blank; whitespace-only entries are ignored, and the
            // same beneficiary may be added twice.
            if (string.IsNullOrWhiteSpace(BeneficiaryName) || string.IsNullOrWhiteSpace(BeneficiaryType)) return;
            Beneficiaries.Add(new Beneficiary { FullName = BeneficiaryName, Type = BeneficiaryType });
            // Clearing both fields empties the entry boxes for the next beneficiary.
            BeneficiaryName = null;
            BeneficiaryType = null;
        }

        protected override async void ExecuteProceedCommand()
        {
            IsBusy = true;
            try
            {
                // ToList copies the collection, so beneficiaries added after this point do not
                // reach this booking.
                Booking.Beneficiaries = Beneficiaries.ToList();
                var booked = await _logical.BookLifePolicy(Booking);
                if (booked.IsSuccessful)
                {
                    // The plan is updated in memory first and is persisted only after the
                    // certificate call returns.
                    ProductPlan.PolicyId = booked.PolicyId;
                    ProductPlan.IsPolicyId = true;
                    ProductPlan.IsNotPolicyId = false;
                    // The booking's premium is stored on the plan as text.
                    ProductPlan.AmountPaid = Booking.Premium.ToString();
                    // A failed certificate stops neither the save nor the navigation; it only
                    // changes the wording of the success message.
                    var certificate = await SendCertificate(booked.PolicyId);
                    await _productPlanRepository.UpdateAsync(ProductPlan);
                    await _pageDialogService.DisplayAlertAsync("Successful", "The policy has been booked. Your policy Id is " + booked.PolicyId
                        + (certificate.IsSuccessful ? ". The certificate has been sent to the customer's mail" : ". The certificate could not be sent; please resend it from the product log"), "Ok");

                    // The absolute URI rebuilds the navigation stack, so Back from the product log
                    // does not return to this summary or to the booking page.
                    await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/ProductLogPage", PlanParameters());
                }
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!", booked.Message ?? "The policy could not be booked. Please retry", "Ok");
            }
            catch (Exception)
            {
            }
            // Reached after success, after a refusal and after a caught exception, so the busy
            // indicator clears in each of these cases.
            IsBusy = false;
        }

        /// <summary>The certificate call for the plan's product.</summary>
        Task<GeneralBizPdfCertResponse> SendCertificate(string policyId)
        {
            // Matching is exact and case-sensitive. Only "Life Savings" and "Edu Plan" get their
            // own certificates; any other category, including null, falls to the instant-plan
            // request. All three requests carry the same booking fields.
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
