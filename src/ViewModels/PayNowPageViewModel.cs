/*
 * Runs the whole pay-now flow once, when the page is reached. The prospect, plan, motor product
 * and agent ids, the summary PDF and the policy type arrive as navigation parameters, and the
 * premium is charged through PayStack. Only after verification does the code write a payment
 * record, open a back-office case, request the certificate and update the plan. The plan is saved
 * whether or not the case or certificate succeeded, and IsRetryBooking records a failed
 * certificate for the product log. Any exception ends the flow with an alert.
 */
using System;
using System.Collections.Generic;
using PrideRel.Models;
using PrideRel.Models.CreateWorkPlanIdResponseModel;
using PrideRel.Models.CustomerOnboardingCreateCase;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// Takes the motor premium by PayStack: starts the payment, lets the agent complete it, then
    /// verifies it. A verified payment is recorded, a case is opened with the summary PDF, the
    /// certificate is sent and the plan gets its policy and case ids; an unpaid one changes nothing.
    /// </summary>
    public class PayNowPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly Logical _logical;
        private readonly IProspectRepository _prospectRepository;
        private readonly IProductPlansRepository _productPlanRepository;
        private readonly IMotorProductRepository _motorProductRepository;
        private readonly IAgentRepository _agentRepository;
        private bool _isBusy;

        public PayNowPageViewModel(INavigationService navigationService, IPageDialogService pageDialogService, Logical logical,
            IProspectRepository prospectRepository, IProductPlansRepository productPlanRepository,
            IMotorProductRepository motorProductRepository, IAgentRepository agentRepository)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _logical = logical;
            _prospectRepository = prospectRepository;
            _productPlanRepository = productPlanRepository;
            _motorProductRepository = motorProductRepository;
            _agentRepository = agentRepository;
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Without a plan id nothing runs, and the busy flag is never raised.
            if (!parameters.ContainsKey("ProductPlanId")) return;
            IsBusy = true;
            try
            {
                var prospect = await _prospectRepository.GetById(parameters.GetValue<Guid>("ProspectId"));
                var plan = await _productPlanRepository.GetProductPlanByProductPlanId(parameters.GetValue<Guid>("ProductPlanId"));
                var motorProduct = await _motorProductRepository.GetMotorProductById(parameters.GetValue<Guid>("MotorProductId"));
                var agent = await _agentRepository.GetAgentByAgentId(parameters.GetValue<Guid>("AgentId"));
                // The summary PDF is optional here: a missing one only leaves the case's file
                // content null.
                var summaryPdf = parameters.GetValue<AccountOpeningFormResponse>("SummaryPdf");
                var policyType = parameters.GetValue<string>("PolicyType");

                // PayStack takes the amount in kobo.
                var payment = await _logical.InitiatePayStackPaymentAsyncTest(new PayStackPaymentRequest
                {
                    Email = prospect.Email,
                    Amount = ((long)Math.Round(motorProduct.Premium * 100)).ToString()
                });
                // The amount was sent in kobo as a whole number, so a premium of 45000.5 becomes
                // "4500050". A payment that could not be started returns before anything is
                // recorded. The busy flag is cleared by hand because return skips the reset that
                // follows the catch block.
                if (!payment.Status)
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops!", "The payment could not be started. " + payment.Message, "Ok");
                    IsBusy = false;
                    return;
                }
                // This alert is the pause in the flow: the agent completes the payment at the
                // shown address and taps Ok, and only then is the reference verified. N0 shows the
                // premium with group separators and no decimals.
                await _pageDialogService.DisplayAlertAsync("Pay Now",
                    $"Complete the payment of NGN {motorProduct.Premium:N0} at {payment.AuthorizationUrl} (reference {payment.Reference}), then tap Ok.", "Ok");

                var verified = await _logical.VerifyPayStackPaymentResponseAsyncTest(new VerifyPayStackPaymentRequest { Reference = payment.Reference });
                // An unverified payment returns before any record, case, certificate or plan
                // change, so nothing needs undoing.
                if (!verified.Status)
                {
                    await _pageDialogService.DisplayAlertAsync("Oooops!", "The payment has not been received. " + verified.Message, "Ok");
                    IsBusy = false;
                    return;
                }

                // The payment record is written as soon as the payment is verified, ahead of the
                // case and certificate calls, so it exists even if those later calls throw.
                await _logical.InsertPaymentDetails(new PaymentDetails
                {
                    Reference = payment.Reference,
                    Amount = motorProduct.Premium.ToString(),
                    AgentCode = agent.AgentCode,
                    CustomerNumber = prospect.CustomerNumber,
                    PolicyType = policyType,
                    QuoteId = plan.QuoteId
                });

                // Every case value is a string. The premium goes in through ToString in the
                // current culture, the same text later stored as the plan's AmountPaid.
                var caseVariables = new List<CaseVariable>
                {
                    new CaseVariable { VariableName = "customerId", VariableValue = prospect.CustomerNumber },
                    new CaseVariable { VariableName = "customerName", VariableValue = prospect.FullName },
                    new CaseVariable { VariableName = "policyClass_label", VariableValue = "Motor" },
                    new CaseVariable { VariableName = "policyType_label", VariableValue = plan.PlanCategory },
                    new CaseVariable { VariableName = "agentCode", VariableValue = agent.AgentCode },
                    new CaseVariable { VariableName = "amountExpected", VariableValue = motorProduct.Premium.ToString() },
                    new CaseVariable { VariableName = "paymentChoiceOption", VariableValue = "PayStack" },
                    new CaseVariable { VariableName = "payNow", VariableValue = "1" },
                    new CaseVariable { VariableName = "paymentReference", VariableValue = payment.Reference }
                };
                // The summary PDF from the previous page is attached as the case's proposalForm
                // file. Its field name is the plan category plus " Policy Summary", and its file
                // name is the prospect's full name plus "'s Vehicle Summary.pdf".
                var proposalForm = new List<FileVariable>
                {
                    new FileVariable
                    {
                        ContentType = "application/pdf",
                        Extension = "pdf",
                        FieldName = plan.PlanCategory + " Policy Summary",
                        FileContent = summaryPdf?.Document,
                        FileName = prospect.FullName + "'s Vehicle Summary.pdf"
                    }
                };
                // pro_uid and tas_uid are fixed, so every case opened here carries the same pair.
                // The agent's full name is the case name, and no triggers are sent.
                var caseResponse = await _logical.CustomerCaseCreateAsync(new PMRequestParam
                {
                    name = agent.FullName,
                    pro_uid = "2120949515dc1735e9f9569002437744",
                    tas_uid = "4244014205dc19b9dc79329096519804",
                    triggers = new string[0],
                    caseVariables = new CaseVariables
                    {
                        caseVariable = caseVariables,
                        fileVariables = new List<CaseVariable3> { new CaseVariable3 { FileVariableName = "proposalForm", VariableValues = new[] { proposalForm } } },
                        gridVariable = new List<CaseVariable2>()
                    }
                });

                // The cover runs for one year less a day from today, so a cover starting on the
                // 10th of a month ends on the 9th of that month a year later. Both dates are
                // formatted MM/dd/yyyy, and the premium is sent as "NGN " plus its N0 form.
                var certificate = await _logical.SendPolicyCertificate(new GeneralBizPdfCertRequest
                {
                    CustomerName = prospect.FullName,
                    EmailAddress = prospect.Email,
                    PolicyType = policyType,
                    VehicleMake = motorProduct.VehicleMake,
                    VehicleModel = motorProduct.VehicleModel,
                    VehicleYear = motorProduct.VehicleYear,
                    RegistrationNumber = motorProduct.PlateNumber,
                    ChassisNumber = motorProduct.ChassisNumber,
                    Premium = "NGN " + motorProduct.Premium.ToString("N0"),
                    StartDate = DateTime.Today.ToString("MM/dd/yyyy"),
                    EndDate = DateTime.Today.AddYears(1).AddDays(-1).ToString("MM/dd/yyyy"),
                    PaymentReference = payment.Reference
                });

                // The plan keeps the premium and payment reference even when the case or the
                // certificate failed, so the payment shows on the product log.
                plan.AmountPaid = motorProduct.Premium.ToString();
                plan.PaymentReference = payment.Reference;
                // A null app_number means no case number came back; CaseId and IsCaseId then keep
                // their earlier values.
                if (caseResponse.app_number != null)
                {
                    plan.CaseId = caseResponse.app_number;
                    plan.IsCaseId = true;
                }
                // A failed certificate sets IsRetryBooking, which the product log's retry command
                // turns into a new pass through the plan's booking page.
                if (certificate.IsSuccessful)
                {
                    plan.PolicyId = certificate.PolicyNumber;
                    plan.IsPolicyId = true;
                    plan.IsNotPolicyId = false;
                    plan.IsRetryBooking = false;
                }
                else
                    plan.IsRetryBooking = true;
                await _productPlanRepository.UpdateAsync(plan);

                if (certificate.IsSuccessful)
                    await _pageDialogService.DisplayAlertAsync("Successful", $"Payment received. The policy id is {plan.PolicyId} and the certificate has been sent to the customer's mail", "Ok");
                else
                    await _pageDialogService.DisplayAlertAsync("Oooops!", "Payment received, but the policy could not be issued. " + certificate.Message, "Ok");

                // The product log is reached by an absolute path, so the page stack is rebuilt and
                // back does not return here. The three ids let the log load the prospect and the
                // agent again.
                var navigationParameter = new NavigationParameters();
                navigationParameter.Add("ProspectId", prospect.Id);
                navigationParameter.Add("ProductPlanId", plan.Id);
                navigationParameter.Add("AgentId", agent.Id);
                await _navigationService.NavigateAsync("PrideRel:///BaseMasterDetailPage/MyNavigationPage/ProductLogPage", navigationParameter);
            }
            catch (Exception ex)
            {
                await _pageDialogService.DisplayAlertAsync("Oooops!", ex.Message, "Ok");
            }
            // Reached after success or after the catch; the early returns above clear the flag
            // themselves.
            IsBusy = false;
        }
    }
}
