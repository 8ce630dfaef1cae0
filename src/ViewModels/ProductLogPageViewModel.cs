/*
 * Loads one prospect and its product plans for the log page and runs the per-plan actions.
 * OnNavigatedTo resolves the agent and prospect from parameters, or reloads the prospect it
 * already holds, then reloads the plans. Each per-plan command receives the plan id as text, finds
 * the plan in the loaded list, and either opens another page or runs a back-office call through
 * RunBusy. Calls that change a plan save it and reload the list. IsBusy is the shared guard the
 * back-office commands check before starting a job.
 */
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Backs the product log: the prospect's header and its plans, each with the actions its
    /// state allows (book, refresh payment, send certificate, retry, case status, initiate booking).
    /// </summary>
    public class ProductLogPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IAgentRepository _agentRepository;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlansRepository;
        private readonly Logical _logical;
        private bool _isBusy;
        private byte[] _profilePicture;
        private int _gender;
        private string _prospectFullName;
        private string _customerNumber;
        private bool _isEnable;
        private bool _isVisible;
        /// <summary>
        /// Starts empty so the list can bind before any plans load; LoadProductPlans replaces it
        /// rather than adding to it.
        /// </summary>
        private ObservableCollection<ProductPlan> _productPlan = new ObservableCollection<ProductPlan>();
        private DelegateCommand _addNewProductCommand;
        private DelegateCommand _customerSearchCommand;
        private DelegateCommand<string> _proceedCommand;
        private DelegateCommand<string> _productInformationCommand;
        private DelegateCommand<string> _refreshCommand;
        private DelegateCommand<string> _sendCertificateCommand;
        private DelegateCommand<string> _retryBookingCommand;
        private DelegateCommand<string> _caseStatusCommand;
        private DelegateCommand<string> _intitateBookingCommand;
        private DelegateCommand<string> _referralLinkCommand;

        public ProductLogPageViewModel(INavigationService navigationService,
                                       IPageDialogService pageDialogService,
                                       IAgentRepository agentRepository,
                                       IProspectRepository prospectRepository,
                                       IProductPlansRepository productPlansRepository,
                                       Logical logical)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _agentRepository = agentRepository;
            _prospectRepository = prospectRepository;
            _productPlansRepository = productPlansRepository;
            _logical = logical;
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public byte[] ProfilePicture
        {
            get => _profilePicture;
            set => SetProperty(ref _profilePicture, value);
        }

        public int Gender
        {
            get => _gender;
            set => SetProperty(ref _gender, value);
        }

        public string ProspectFullName
        {
            get => _prospectFullName;
            set => SetProperty(ref _prospectFullName, value);
        }

        public string CustomerNumber
        {
            get => _customerNumber;
            set => SetProperty(ref _customerNumber, value);
        }

        /// <summary>True while the prospect has no customer number: the customer search is offered.</summary>
        public bool IsEnable
        {
            get => _isEnable;
            set => SetProperty(ref _isEnable, value);
        }

        /// <summary>True once the prospect has a customer number: the number is shown.</summary>
        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public ObservableCollection<ProductPlan> ProductPlan
        {
            get => _productPlan;
            set => SetProperty(ref _productPlan, value);
        }

        /// <summary>
        /// Kept between visits: a visit without a valid AgentId keeps the agent from before.
        /// </summary>
        public Agent LoggedAgent { get; set; }

        /// <summary>
        /// Kept between visits so the page can reload the same prospect when it is shown again
        /// without parameters.
        /// </summary>
        public Prospect SelectedProspect { get; set; }

        public DelegateCommand AddNewProductCommand => _addNewProductCommand ?? (_addNewProductCommand = new DelegateCommand(ExecuteAddNewProductCommand));
        public DelegateCommand CustomerSearchCommand => _customerSearchCommand ?? (_customerSearchCommand = new DelegateCommand(ExecuteCustomerSearchCommand));
        public DelegateCommand<string> ProceedCommand => _proceedCommand ?? (_proceedCommand = new DelegateCommand<string>(ExecuteProceedCommand));
        public DelegateCommand<string> ProductInformationCommand => _productInformationCommand ?? (_productInformationCommand = new DelegateCommand<string>(ExecuteProductInformationCommand));
        public DelegateCommand<string> RefreshCommand => _refreshCommand ?? (_refreshCommand = new DelegateCommand<string>(ExecuteRefreshCommand));
        public DelegateCommand<string> SendCertificateCommand => _sendCertificateCommand ?? (_sendCertificateCommand = new DelegateCommand<string>(ExecuteSendCertificateCommand));
        public DelegateCommand<string> RetryBookingCommand => _retryBookingCommand ?? (_retryBookingCommand = new DelegateCommand<string>(ExecuteRetryBookingCommand));
        public DelegateCommand<string> CaseStatusCommand => _caseStatusCommand ?? (_caseStatusCommand = new DelegateCommand<string>(ExecuteCaseStatusCommand));
        public DelegateCommand<string> IntitateBookingCommand => _intitateBookingCommand ?? (_intitateBookingCommand = new DelegateCommand<string>(ExecuteIntitateBookingCommand));
        public DelegateCommand<string> ReferralLinkCommand => _referralLinkCommand ?? (_referralLinkCommand = new DelegateCommand<string>(ExecuteReferralLinkCommand));

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            IsBusy = true;
            try
            {
                if (parameters.ContainsKey("AgentId") && Guid.TryParse(parameters["AgentId"].ToString(), out Guid agentId))
                {
                    LoggedAgent = await _agentRepository.GetAgentByAgentId(agentId);
                }
                if (parameters.ContainsKey("ProspectId") && Guid.TryParse(parameters["ProspectId"].ToString(), out Guid prospectId))
                {
                    SelectedProspect = await _prospectRepository.GetById(prospectId);
                }
                else if (SelectedProspect != null)
                {
                    // Shown again by the back button: the prospect as it now stands, such as a customer number linked since.
                    SelectedProspect = await _prospectRepository.GetById(SelectedProspect.Id);
                }
                // With no prospect, the header and plans keep their earlier values.
                if (SelectedProspect != null)
                {
                    // The header values are copied from the prospect record, not bound to it, so
                    // they change only when OnNavigatedTo runs again.
                    ProfilePicture = SelectedProspect.ProfilePicture;
                    Gender = SelectedProspect.Gender;
                    ProspectFullName = SelectedProspect.FullName;
                    CustomerNumber = SelectedProspect.CustomerNumber;
                    // The two flags are opposites: a prospect with a customer number shows it, and
                    // one without offers the customer search.
                    IsVisible = !string.IsNullOrEmpty(CustomerNumber);
                    IsEnable = !IsVisible;
                    await LoadProductPlans();
                }
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        private async Task LoadProductPlans()
        {
            // Plans are listed oldest first by DateCreated, so a plan created on Monday comes
            // before one created on Wednesday. Assigning a new collection raises the property
            // change for the list.
            var plans = await _productPlansRepository.GetProductPlansByProspectId(SelectedProspect.Id);
            ProductPlan = new ObservableCollection<ProductPlan>(plans.OrderBy(p => p.DateCreated));
        }

        /// <summary>
        /// Commands pass the plan id as text. Text that is not a Guid, or an id that is not in the
        /// loaded list, gives null, and the calling command then does nothing.
        /// </summary>
        private ProductPlan FindPlan(string idString) =>
            Guid.TryParse(idString, out Guid planId) ? ProductPlan.FirstOrDefault(p => p.Id == planId) : null;

        /// <summary>Saves the plan and shows the list again, since a plan's flags raise no change events.</summary>
        private async Task SavePlan(ProductPlan plan)
        {
            await _productPlansRepository.UpdateAsync(plan);
            await LoadProductPlans();
        }

        /// <summary>Keeps the policy id on the plan and shows it as booked.</summary>
        private Task SavePolicyId(ProductPlan plan, string policyId)
        {
            plan.PolicyId = policyId;
            plan.IsPolicyId = true;
            plan.IsNotPolicyId = false;
            return SavePlan(plan);
        }

        /// <summary>
        /// Marks the case-id mail as sent and keeps the two mail flags as opposites.
        /// </summary>
        private Task SaveMailSent(ProductPlan plan)
        {
            plan.IsMailSent = true;
            plan.IsNotMailSent = false;
            return SavePlan(plan);
        }

        /// <summary>Runs one back-office job at a time; an error's message is shown.</summary>
        private async Task RunBusy(Func<Task> job)
        {
            // IsBusy stays true for the whole job; this is what the per-plan commands check before
            // starting another.
            IsBusy = true;
            try
            {
                await job();
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops", ex.Message, "Ok");
            }
            finally
            {
                // The finally block clears the flag even after an error, or after a return inside
                // the job.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Every page opened from the log gets ProspectId and AgentId. ProductPlanId is added only
        /// when a plan is given, so a new product or a customer search goes without one.
        /// </summary>
        private NavigationParameters PlanParameters(ProductPlan plan)
        {
            var navigationParameter = new NavigationParameters();
            navigationParameter.Add("ProspectId", SelectedProspect.Id);
            navigationParameter.Add("AgentId", LoggedAgent.Id);
            if (plan != null)
                navigationParameter.Add("ProductPlanId", plan.Id);
            return navigationParameter;
        }

        private async void ExecuteAddNewProductCommand()
        {
            try
            {
                var navigationParameter = PlanParameters(null);
                // ReturnedFromLog is added only for the registration page, on top of the prospect
                // and agent ids.
                navigationParameter.Add("ReturnedFromLog", true);
                await _navigationService.NavigateAsync("ProspectRegistrationPage", navigationParameter);
            }
            catch (Exception)
            {
            }
        }

        private async void ExecuteCustomerSearchCommand()
        {
            try
            {
                await _navigationService.NavigateAsync("CustomerDataPage", PlanParameters(null));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Book Now: the booking page of the plan's product (its policy type).</summary>
        private async void ExecuteProceedCommand(string idString)
        {
            var plan = FindPlan(idString);
            if (plan == null)
                return;
            string page;
            // The plan category picks the page by exact match, so a category spelled any other way
            // falls to the default alert. The three travel categories share the quote page, and
            // Auto Plus and Auto Classic share the valuation page.
            switch (plan.PlanCategory)
            {
                case "Auto Plus":
                case "Auto Classic":
                    page = "MotorValuationPage";
                    break;
                case "AutoGo":
                    page = "AutoGoBookingPage";
                    break;
                case "General Travel":
                case "Student Travel":
                case "Pilgrimage Travel":
                    page = "TravelQuotePage";
                    break;
                case "Life Savings":
                    page = "LifeSavingsBookingPage";
                    break;
                case "Edu Plan":
                    page = "EduplanBookingPage";
                    break;
                case "Instant Plan":
                    page = "InstantPlanBookingPage";
                    break;
                default:
                    await _pageDialogService.DisplayAlertAsync("Book Now", $"{plan.PlanCategory} cannot be booked here.", "Ok");
                    return;
            }
            try
            {
                await _navigationService.NavigateAsync(page, PlanParameters(plan));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Display only: this reads the stored fields and makes no back-office call.
        /// </summary>
        private async void ExecuteProductInformationCommand(string idString)
        {
            var plan = FindPlan(idString);
            if (plan == null)
                return;
            // Empty values show as blank after their labels; for example, a plan not yet booked
            // shows an empty Policy ID.
            await _pageDialogService.DisplayAlertAsync("Product Information",
                $"Product: {plan.PlanCategory}\nQuote ID: {plan.QuoteId}\nPolicy ID: {plan.PolicyId}\nCase ID: {plan.CaseId}\nPremium: {plan.AmountPaid}", "Ok");
        }

        /// <summary>Asks the payment server whether the plan's quote is paid; a paid quote gives the policy id.</summary>
        private async void ExecuteRefreshCommand(string idString)
        {
            var plan = FindPlan(idString);
            // Ignored while another job runs, so two taps cannot start two payment checks at once.
            if (plan == null || IsBusy)
                return;
            await RunBusy(async () =>
            {
                var payment = await _logical.GetPaymentResponseAsync(plan.QuoteId);
                // A paid quote needs both success and a policy id; a success without a policy id
                // is handled as not yet paid.
                if (payment.IsSuccessful && !string.IsNullOrEmpty(payment.PolicyId))
                {
                    // The server's amount replaces the stored one only when it is not null.
                    plan.AmountPaid = payment.AmountPaid ?? plan.AmountPaid;
                    await SavePolicyId(plan, payment.PolicyId);
                    await _pageDialogService.DisplayAlertAsync("Payment", $"Payment received. Policy ID: {plan.PolicyId}", "Ok");
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("Payment", $"No payment has been received for quote {plan.QuoteId} yet.", "Ok");
                }
            });
        }

        /// <summary>Has the plan's certificate made and mailed to the prospect, by product.</summary>
        private async void ExecuteSendCertificateCommand(string idString)
        {
            var plan = FindPlan(idString);
            if (plan == null || IsBusy)
                return;
            await RunBusy(async () =>
            {
                bool sent;
                // The prospect's name and email are read once and used by whichever certificate
                // call the category selects.
                var customerName = SelectedProspect.FullName;
                var email = SelectedProspect.Email;
                switch (plan.PlanCategory)
                {
                    case "General Travel":
                    case "Student Travel":
                    case "Pilgrimage Travel":
                        // Travel certificates count as sent when the call returns a non-empty
                        // string; the other products use IsSuccessful.
                        sent = !string.IsNullOrEmpty(await _logical.TravelCertificateAndMailAsync(new TravelCertRequest { PolicyNumber = plan.PolicyId, InsuredName = customerName, EmailAddress = email, ProductType = plan.PlanCategory }));
                        break;
                    case "Life Savings":
                        sent = (await _logical.LifeSavingsCertificate(new LifeSavingPdfCertRequest { PolicyId = plan.PolicyId, CustomerName = customerName, EmailAddress = email })).IsSuccessful;
                        break;
                    case "Edu Plan":
                        sent = (await _logical.EduPlanCertificate(new EduPlanPdfCertRequest { PolicyId = plan.PolicyId, CustomerName = customerName, EmailAddress = email })).IsSuccessful;
                        break;
                    case "Instant Plan":
                        sent = (await _logical.InstantPlanCertificate(new InstantPlanPdfCertRequest { PolicyId = plan.PolicyId, CustomerName = customerName, EmailAddress = email })).IsSuccessful;
                        break;
                    default:
                        // A plan paid later was paid under its quote id.
                        sent = (await _logical.SendPolicyCertificate(new GeneralBizPdfCertRequest { PolicyId = plan.PolicyId, CustomerName = customerName, EmailAddress = email, PolicyType = plan.PlanCategory, PaymentReference = plan.PaymentReference ?? plan.QuoteId })).IsSuccessful;
                        break;
                }
                // Sending a certificate does not change the plan, so nothing is saved or reloaded.
                if (sent)
                    await _pageDialogService.DisplayAlertAsync("Certificate", $"The certificate has been mailed to {email}.", "Ok");
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops", "The certificate could not be sent. Please try again later.", "Ok");
            });
        }

        /// <summary>
        /// A plan whose booking case failed is booked again through its booking page; a plan whose
        /// case-id mail failed gets the mail again.
        /// </summary>
        private async void ExecuteRetryBookingCommand(string idString)
        {
            var plan = FindPlan(idString);
            if (plan == null || IsBusy)
                return;
            // IsRetryBooking is set by the pay-now flow when its certificate failed; such a plan
            // goes back to its booking page through the Book Now path instead of being retried
            // here.
            if (plan.IsRetryBooking)
            {
                ExecuteProceedCommand(idString);
                return;
            }
            await RunBusy(async () =>
            {
                // The mail goes to the signed-in agent, not the prospect, and carries the plan's
                // case id and the prospect's customer number.
                var mailRequest = new AgentBookingCaseMailRequest
                {
                    AgentName = LoggedAgent.FirstName,
                    AgentEmail = LoggedAgent.EmailAddress,
                    CaseId = plan.CaseId,
                    CustomerNumber = SelectedProspect.CustomerNumber,
                    ProductType = plan.PlanCategory
                };
                // Only a sent mail changes the plan's mail flags; after a failure they stay as
                // they were, and the retry can be run again.
                if (await _logical.SendBookingCaseIdMail(mailRequest))
                {
                    await SaveMailSent(plan);
                    await _pageDialogService.DisplayAlertAsync("Notification", "A mail has been sent to your inbox", "Ok");
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("Notification", "It seems an error occured while sending a mail to your inbox.", "Ok");
                }
            });
        }

        private async void ExecuteCaseStatusCommand(string idString)
        {
            var plan = FindPlan(idString);
            if (plan == null || IsBusy)
                return;
            await RunBusy(async () =>
            {
                // This only reads the case status; the plan is not changed.
                var status = await _logical.VerifyCaseApproval(plan.CaseId);
                // ?? binds tighter than ?:, so on failure the server's message is shown, or the
                // fallback text when that message is null.
                await _pageDialogService.DisplayAlertAsync("Case Status",
                    status.IsSuccessful ? $"Case {plan.CaseId}: {status.Status}" : status.Message ?? $"Case {plan.CaseId} could not be checked.", "Ok");
            });
        }

        /// <summary>Books the policy of an approved case, once, and keeps its policy id on the plan.</summary>
        private async void ExecuteIntitateBookingCommand(string idString)
        {
            var plan = FindPlan(idString);
            if (plan == null || IsBusy)
                return;
            // Booking runs only for a plan with a case and no policy. An empty PolicyId at this
            // point means CaseId was empty, so a plan with neither gets "no case to book". A plan
            // with a policy id gets "already booked", whatever its case.
            if (!string.IsNullOrEmpty(plan.PolicyId) || string.IsNullOrEmpty(plan.CaseId))
            {
                await _pageDialogService.DisplayAlertAsync("Initiate Booking", string.IsNullOrEmpty(plan.PolicyId)
                    ? "This plan has no case to book." : $"The policy {plan.PolicyId} has already been booked.", "Ok");
                return;
            }
            await RunBusy(async () =>
            {
                var status = await _logical.VerifyCaseApproval(plan.CaseId);
                // Approval is an exact, case-sensitive match on "Approved"; any other status stops
                // before booking.
                if (!status.IsSuccessful || status.Status != "Approved")
                {
                    await _pageDialogService.DisplayAlertAsync("Initiate Booking", $"Case {plan.CaseId} is not approved yet.", "Ok");
                    return;
                }
                // BookLifePolicy is called for every category that reaches this point, with the
                // prospect's details and the signed-in agent's code.
                var booking = await _logical.BookLifePolicy(new AimsLifeBookingDto
                {
                    CaseId = plan.CaseId,
                    CustomerNumber = SelectedProspect.CustomerNumber,
                    CustomerName = SelectedProspect.FullName,
                    EmailAddress = SelectedProspect.Email,
                    ProductName = plan.PlanCategory,
                    AgentCode = LoggedAgent.AgentCode
                });
                // A success without a policy id is handled as a failure, so the plan keeps no
                // empty policy id and the command can be run again.
                if (booking.IsSuccessful && !string.IsNullOrEmpty(booking.PolicyId))
                {
                    await SavePolicyId(plan, booking.PolicyId);
                    await _pageDialogService.DisplayAlertAsync("Initiate Booking", $"The policy has been booked. Policy ID: {plan.PolicyId}", "Ok");
                }
                else
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops", booking.Message ?? "The policy could not be booked.", "Ok");
                }
            });
        }

        private async void ExecuteReferralLinkCommand(string idString)
        {
            try
            {
                // FindPlan may give null here, and then the referral page gets no ProductPlanId.
                await _navigationService.NavigateAsync("AgentReferralLink", PlanParameters(FindPlan(idString)));
            }
            catch (Exception)
            {
            }
        }
    }
}
