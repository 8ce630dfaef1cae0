/*
 * Drives the motor pages through the console screen, one test per flow: valuation, vehicle details
 * and premium, pay now, pay later and AutoGo booking. Each test starts a Phone, signs in, seeds a
 * prospect and a plan, and navigates to a page with their ids in the query. It then types numbered
 * console commands and checks the printed screens, the stored plan and the shared
 * BackOfficeFixture. The fixture keeps payment state and sent mails for the whole class, so mail
 * checks search for the test's own policy, quote or case ids, or count only mails sent after a
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrideRel.Models;
using PrideRel.Platform;
using PrideRel.Services.Contracts;
using PrideRel.ViewModels;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;
using static PrideRel.Tests.Phone;

namespace PrideRel.Tests
{
    /// <summary>
    /// IClassFixture gives every test in this class the same BackOfficeFixture instance, so
    /// payments marked and mails sent in one test stay visible to the others.
    /// </summary>
    public class MotorTests : IClassFixture<BackOfficeFixture>
    {
        private readonly BackOfficeFixture _fixture;

        public MotorTests(BackOfficeFixture fixture) => _fixture = fixture;

        private static T Resolve<T>(Phone phone) => phone.App.Container.Resolve<T>();

        /// <summary>Signs in, seeds a prospect and a plan of this category and opens the page with their ids.</summary>
        private static (Prospect Prospect, ProductPlan Plan, Agent Agent) Open(Phone phone, string page, string category, string more = "")
        {
            // Single assumes signing in leaves exactly one agent stored, which is the agent the
            // page is opened for.
            phone.Run(Phone.SignIn);
            var agent = Resolve<IAgentRepository>(phone).GetAgents().Result.Single();
            var prospect = new Prospect
            {
                Id = Guid.NewGuid(), FirstName = "Chinedu", LastName = "Okafor", Gender = 1,
                Birthdate = new DateTime(1985, 4, 12), Email = "chinedu.okafor@mail.example", MobileNumber = "08011112222",
                Address = "12 Awolowo Road, Ikoyi", StateOfOrigin = "Lagos", CustomerNumber = "CU100234"
            };
            Resolve<IProspectRepository>(phone).SaveProspectClientAsync(prospect).Wait();
            // The plan goes in straight through the connection with IsNotPolicyId set, so the page
            // starts from a plan that has no policy yet.
            var plan = new ProductPlan { Id = Guid.NewGuid(), ProspectId = prospect.Id, PlanCategory = category, IsNotPolicyId = true };
            Resolve<IRepositoryManager>(phone).Connection.InsertAsync(plan).Wait();
            phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/{page}?ProspectId={prospect.Id}&AgentId={agent.Id}&ProductPlanId={plan.Id}{more}");
            return (prospect, plan, agent);
        }

        /// <summary>Console lines; "<pay>" marks the payment reference shown so far paid (as the customer would) and answers Ok.</summary>
        private string RunPaying(Phone phone, params string[] lines)
        {
            // This one StringWriter receives everything the screen prints, so the "<pay>" step can
            // read the references printed before that input is asked for.
            var output = new StringWriter();
            var script = new Queue<string>(lines);
            var reader = new Lines(() =>
            {
                // Returning null once the queue is empty is how TextReader.ReadLine signals end of
                // input.
                if (script.Count == 0) return null;
                var line = script.Dequeue();
                if (line != "<pay>") return line;
                // Takes the last "reference PSK…" shown so far, so a reference from a retry wins
                // over an earlier one; Last throws if no reference has been printed yet.
                var reference = System.Text.RegularExpressions.Regex.Matches(output.ToString(), @"reference (PSK\w+)").Last().Groups[1].Value;
                _fixture.State.MarkPaid(reference);
                return "Ok";
            });
            new ConsoleScreen(phone.App, reader, output).Run();
            return output.ToString();
        }

        /// <summary>
        /// Only ReadLine is overridden, so each line is produced lazily when the screen asks for it
        /// rather than prepared up front.
        /// </summary>
        private sealed class Lines : TextReader
        {
            private readonly Func<string> _next;
            public Lines(Func<string> next) => _next = next;
            public override string ReadLine() => _next();
        }

        /// <summary>
        /// The content is just three arbitrary bytes; the returned path is what the upload prompt
        /// is answered with. The file lives in the data folder, which Phone.Dispose deletes.
        /// </summary>
        private static string File(Phone phone, string name)
        {
            var path = Path.Combine(phone.DataFolder, name);
            System.IO.File.WriteAllBytes(path, new byte[] { 7, 8, 9 });
            return path;
        }

        private static ProductPlan Plan(Phone phone, Guid id) => Resolve<IProductPlansRepository>(phone).GetProductPlanByProductPlanId(id).Result;

        // VehicleDetailsPage: [1] registration, [2] chassis, [3] engine, [4] branch, [5] base rate, [6] EBB, [7] flood,
        // [8] TPPD value, [9] TPPD unit rate, [10] document, [11] upload, then the document rows and Proceed.
        private static (Prospect Prospect, ProductPlan Plan, Agent Agent) Summary(Phone phone, params string[] uploads)
        {
            // A vehicle value of 1,000,000 with a base rate of 2.5 gives the 25,000 premium that
            // the payment tests expect later on the plan and in certificates.
            var opened = Open(phone, "VehicleDetailsPage", "Auto Plus", "&PolicyType=Auto%20Plus&VehicleValue=1000000&VehicleMake=Toyota&VehicleModel=Corolla&VehicleYear=2020&MotorMakeId=1&MotorModelId=11");
            // After the signature, the extra upload rows are appended before Proceed, so callers
            // can add documents such as a consent form.
            var output = phone.Run(new[] { "type 1 LND 123 AB", "type 2 JTDBR32E720123456", "type 3 ENG778899", "pick 4 Ikeja", "type 5 2.5",
                "pick 10 Client Signature", "tap 11", File(phone, "signature.png") }.Concat(uploads).ToArray());
            // Proceed's number is looked up on the last printed screen, because the extra upload
            // rows change how the elements are numbered.
            phone.Run(Tap(output, "Proceed"));
            Assert.IsType<VehicleSummaryPage>(phone.Top);
            return opened;
        }

        [Fact]
        public void ValuationGivesTheValueAsksForProofOfARevisedValueAndNeedsAModel()
        {
            using var phone = new Phone();
            Open(phone, "MotorValuationPage", "Auto Plus");
            // The year is taken relative to today, so the vehicle is always two years old and the
            // expected value does not drift with the calendar.
            var year = (DateTime.Today.Year - 2).ToString();

            // Tapping [6] with only a make chosen must refuse and stay on the valuation page.
            var output = phone.Run("pick 1 Toyota", "tap 6", "Ok");
            Assert.Contains("Please select the vehicle make, model and year", output);
            Assert.IsType<MotorValuationPage>(phone.Top);

            // Corolla new 10,000,000, two years at 10% a year.
            output = phone.Run("pick 2 Corolla", $"pick 3 {year}", "tap 5");
            // 10,000,000 less 2 × 1,000,000 gives the 8,000,000 shown.
            Assert.Contains("Enter value: 8,000,000", output);
            Assert.DoesNotContain("proof of valuation", output);

            // 7,500,000 differs from the 8,000,000 given, so the page asks for proof; the file
            // path that follows answers the upload prompt.
            output = phone.Run("type 4 7500000", "tap 6", File(phone, "valuation.pdf"));
            Assert.Contains("Please upload an underinsurance consent form or a proof of valuation", output);
            // Only the last printed screen is checked, so the file name must appear after the
            // upload, not merely in an earlier prompt.
            Assert.Contains("valuation.pdf", output.Substring(output.LastIndexOf("==")));
            var viewModel = (MotorValuationPageViewModel)phone.Top.BindingContext;
            Assert.Equal("User's Valuation Document", Assert.Single(viewModel.Documents).FieldName);

            // Element [7] must clear both the documents list and ProofOfValuation.
            phone.Run("tap 7");
            Assert.Empty(viewModel.Documents);
            Assert.Null(viewModel.ProofOfValuation);
        }

        [Fact]
        public void VehicleDetailsWorkOutThePremiumAndCheckTheChassisNumber()
        {
            using var phone = new Phone();
            Open(phone, "VehicleDetailsPage", "Auto Plus", "&PolicyType=Auto%20Plus&VehicleValue=1000000");

            // Each rate is a percentage of 1,000,000: 2.5 gives 25,000, 0.5 gives 5,000 and 0.25
            // gives 2,500, which sum to 32,500.
            var output = phone.Run("type 5 2.5", "type 6 0.5", "type 7 0.25");
            foreach (var shown in new[] { "Base rate premium: 25,000", "Excess buy back premium: 5,000", "Flood premium: 2,500", "Total premium: 32,500" })
                Assert.Contains(shown, output);

            output = phone.Run("pick 8 5000000", "pick 9 1500");
            Assert.Contains("Extra TPPD premium: 4,500", output);
            // 32,500 plus the 4,500 TPPD charge gives 37,000.
            Assert.Contains("Total premium: 37,000", output);
            output = phone.Run("type 7 0.25");
            // Typing the same flood rate again must leave the total at 37,000 on the newest
            // screen, so a repeated entry is not added twice.
            Assert.Contains("Total premium: 37,000", output.Substring(output.LastIndexOf("== ")));

            var viewModel = (VehicleDetailsPageViewModel)phone.Top.BindingContext;
            output = phone.Run("type 2 JTDBR32E720123456");
            Assert.DoesNotContain("Chassis number invalid", output);
            Assert.Equal("JTDBR32E720123456", viewModel.ChassisNumber);

            // The "Ok" closes the invalid-chassis alert; the rejected value must be cleared and
            // the form no longer meets its conditions.
            output = phone.Run("type 2 ABC", "Ok");
            Assert.Contains("Chassis number invalid", output);
            Assert.Equal(string.Empty, viewModel.ChassisNumber);
            Assert.False(viewModel.ConditionsMet);
        }

        [Fact]
        public void OwnValuationDropsExcessBuyBackAndOtherTypesChargeTppdAboveOneMillion()
        {
            using var phone = new Phone();
            // IsUserValuation=true marks the value as the user's own, and Auto Classic is a type
            // other than Auto Plus, so this exercises both rules named in the test.
            Open(phone, "VehicleDetailsPage", "Auto Classic", "&PolicyType=Auto%20Classic&VehicleValue=1000000&IsUserValuation=true");

            var output = phone.Run("type 5 2.5", "type 6 0.5", "type 7 0.25", "pick 8 5000000", "pick 9 1500");

            Assert.Contains("Excess buy back premium: 0", output);
            // 6,000 equals 1,500 for each million of the 4,000,000 above one million.
            Assert.Contains("Extra TPPD premium: 6,000", output);
            // 25,000 + 0 + 2,500 + 6,000 gives 33,500.
            Assert.Contains("Total premium: 33,500", output);
        }

        [Fact]
        public void PayNowReportsAnUnpaidPaymentAndCompletesAPaidOne()
        {
            using var phone = new Phone();
            var (prospect, plan, _) = Summary(phone);

            // Nothing has been marked paid yet, so the check reports no payment and the plan keeps
            // a null PolicyId.
            var output = RunPaying(phone, "tap 1", "Ok", "Ok");
            Assert.Contains("The payment has not been received", output);
            Assert.Null(Plan(phone, plan.Id).PolicyId);

            // "back" leaves the unpaid result; "<pay>" marks the newly shown reference paid before
            // the next check answers.
            output = RunPaying(phone, "back", "tap 1", "<pay>", "Ok");
            var paid = Plan(phone, plan.Id);
            Assert.StartsWith("MTR/", paid.PolicyId);
            Assert.True(paid.IsPolicyId);
            // After pay now the plan is left with IsMailSent false, even though the certificate
            // mail to the prospect is asserted just below.
            Assert.False(paid.IsMailSent);
            Assert.False(string.IsNullOrEmpty(paid.CaseId));
            Assert.Contains(paid.PolicyId, output);
            Assert.Contains(_fixture.Mails(), m => m.Contains("To: " + prospect.Email) && m.Contains(paid.PolicyId));
            Assert.IsType<ProductLogPage>(phone.Top);
            Assert.Contains($"Policy ID: | {paid.PolicyId} | Case ID: | {paid.CaseId} |", output.Substring(output.LastIndexOf("== Product Log ==")));

            // Sent again from the product log, the certificate is made from the policy as issued.
            var mails = _fixture.Mails().Length;
            output = phone.Run(TapIn(output, "Auto Plus", "Send Certificate"), "Ok");
            Assert.Contains("The certificate has been mailed to " + prospect.Email, output);
            var resent = _fixture.Mails().Skip(mails).Single(m => m.Contains("Your policy certificate " + paid.PolicyId));
            // The 25,000 premium and today's start date come from the Summary inputs, which shows
            // the certificate is built from the issued policy.
            foreach (var text in new[] { "VehicleMake: Toyota", "RegistrationNumber: LND 123 AB", "Premium: NGN 25,000", "StartDate: " + DateTime.Today.ToString("MM/dd/yyyy") })
                Assert.Contains(text, resent);
        }

        [Fact]
        public void PayLaterGivesTheQuoteAndCaseIdsAndMailsTheCase()
        {
            using var phone = new Phone();
            // The consent form is uploaded after the signature, so the case must carry it as a
            // separate consentForm file.
            var (prospect, plan, agent) = Summary(phone, "pick 10 Consent Form", "tap 11", File(phone, "consent.pdf"));

            var output = phone.Run("tap 2", "Ok", "Ok", "Ok");

            // The prospect is linked to customer CU100234, whose nationality goes on the case.
            var saved = Plan(phone, plan.Id);
            Assert.StartsWith("QT", saved.QuoteId);
            Assert.True(saved.IsCaseId);
            // Pay later stores the amount as "25000"; a paid refresh later stores "25000.00".
            Assert.Equal("25000", saved.AmountPaid);
            // Pay later sets the mail flags to (true, false), the reverse of the unsent state.
            Assert.Equal((true, false), (saved.IsMailSent, saved.IsNotMailSent));
            Assert.Contains("Your case Id is " + saved.CaseId, output);
            Assert.Contains(_fixture.Mails(), m => m.Contains("To: " + agent.EmailAddress) && m.Contains("Dear Adaeze Obi,") && m.Contains("Case " + saved.CaseId));
            Assert.Contains(_fixture.Mails(), m => m.Contains("To: " + prospect.Email) && m.Contains(saved.QuoteId));
            Assert.IsType<ProductLogPage>(phone.Top);
            // The case carries the consent form uploaded after the signature, and the summary PDF lists no rider not chosen.
            var files = _fixture.State.Case(saved.CaseId).caseVariables.fileVariables;
            Assert.Contains(files.Single(f => f.FileVariableName == "consentForm").VariableValues[0], d => d.FieldName == "Consent Form");
            // The summary PDF travels base64-encoded in the case; decoding it as UTF-8 lets the
            // test check its text for the empty rider line.
            var summary = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(files.Single(f => f.FileVariableName == "proposalForm").VariableValues[0][0].FileContent));
            Assert.Contains("Rider1: \n", summary);
            Assert.DoesNotContain("Car Tracker", summary);
            var log = output.Substring(output.LastIndexOf("== Product Log =="));
            Assert.Contains($"Quote ID: | {saved.QuoteId} | Case ID: | {saved.CaseId} | Referral Link | Refresh | Initiate Booking | Check Case Status\n", log);

            // Both taps use numbers from the same log screen, on the assumption that booking does
            // not renumber its elements; tapping the row itself shows its premium.
            output = phone.Run(TapIn(log, "Auto Plus", "Initiate Booking"), "Ok", Tap(log, "row: Auto Plus"), "Ok");
            Assert.Contains($"Case {saved.CaseId} is not approved yet.", output);
            Assert.Contains("Premium: 25000", output);
            // The quote, not a PSK reference, is marked paid, so Refresh has to find the payment
            // by quote id.
            _fixture.State.MarkPaid(saved.QuoteId);
            output = phone.Run(TapIn(log, "Auto Plus", "Refresh"), "Ok");
            var paid = Plan(phone, plan.Id);
            Assert.Equal("25000.00", paid.AmountPaid);

            // The certificate of the policy issued for the paid quote is made from the quote's case.
            phone.Run(TapIn(output, "Auto Plus", "Send Certificate"), "Ok");
            var certificate = _fixture.Mails().Single(m => m.Contains("Your policy certificate " + paid.PolicyId));
            foreach (var text in new[] { "VehicleMake: Toyota", "VehicleModel: Corolla", "VehicleYear: 2020", "RegistrationNumber: LND 123 AB", "ChassisNumber: JTDBR32E720123456",
                "Premium: NGN 25,000", "StartDate: " + DateTime.Today.ToString("MM/dd/yyyy"), "EndDate: " + DateTime.Today.AddYears(1).AddDays(-1).ToString("MM/dd/yyyy") })
                Assert.Contains(text, certificate);
            // Reopening the pay later page must show the amount as stored after the paid refresh.
            phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/PayLaterPage?ProspectId={prospect.Id}&AgentId={agent.Id}&ProductPlanId={plan.Id}");
            Assert.Contains("25000.00", phone.Run("show"));
        }

        [Fact]
        public void AutoGoBookingIsSavedAndSummed()
        {
            using var phone = new Phone();
            // The AutoGo plan is booked straight from its booking page, with no valuation step.
            var (_, plan, _) = Open(phone, "AutoGoBookingPage", "AutoGo");

            // [3] make, [4] model, [5] year, [6] registration, [7] chassis, [8] engine, [9] branch, [11] upload, [13] Proceed.
            var output = phone.Run("pick 3 Honda", "pick 4 Civic", "pick 5 2019", "type 6 KJA 456 CD", "type 7 1HGCM82633A004352",
                "type 8 K20A12345", "pick 9 Lagos Island", "tap 11", File(phone, "licence.jpg"), "tap 13");

            var booked = Plan(phone, plan.Id);
            Assert.StartsWith("AGO/", booked.PolicyId);
            Assert.True(booked.IsPolicyId);
            // The premium stored is 15,000, and the certificate below shows the same amount.
            Assert.Equal("15000", booked.AmountPaid);
            Assert.IsType<AutoGoSumPage>(phone.Top);
            Assert.Contains("Policy id: " + booked.PolicyId, output);
            Assert.Contains("2019 Honda Civic", output);
            output = phone.Run("tap 1");
            Assert.IsType<ProductLogPage>(phone.Top);
            Assert.Contains($"row: AutoGo | Policy ID: | {booked.PolicyId} |", output);
            output = phone.Run(TapIn(output, "AutoGo", "Send Certificate"), "Ok");
            Assert.Contains("The certificate has been mailed to chinedu.okafor@mail.example.", output);
            Assert.Contains(_fixture.Mails(), m => m.Contains("Your policy certificate " + booked.PolicyId) && m.Contains("RegistrationNumber: KJA 456 CD") && m.Contains("Premium: NGN 15,000"));
        }
    }
}
