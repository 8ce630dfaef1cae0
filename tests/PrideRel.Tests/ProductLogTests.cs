/*
 * Checks the product log page of one seeded prospect: its rows of plans with their ids and
 * buttons, registering another product, refreshing quotes, checking and booking cases, opening
 * booking pages and sending certificates. Each test builds plans in memory and hands them to
 * ProductLogWith, which signs in, stores them for the prospect and opens her log. The test then
 * taps buttons found by text on the printed screen and checks both the messages shown and the
 * stored plans. Payment, case and booking state comes from the shared BackOfficeFixture, which
 * tests alter through its State before or during a run.
 */
using System;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.ViewModels;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;
using static PrideRel.Tests.Phone;

namespace PrideRel.Tests
{
    /// <summary>
    /// The fixture is shared by every test in the class, so ids such as quotes marked paid are
    /// chosen differently in each test.
    /// </summary>
    public class ProductLogTests : IClassFixture<BackOfficeFixture>
    {

        private readonly BackOfficeFixture _fixture;

        public ProductLogTests(BackOfficeFixture fixture) => _fixture = fixture;

        /// <summary>Signs in, lists the agent's prospects (which keeps them locally), gives FUNKE ADEYEMI these plans and opens her product log.</summary>
        private static (Phone Phone, string Screen) ProductLogWith(params ProductPlan[] plans)
        {
            // The Phone is returned to the caller, which owns it and disposes of it through its
            // own using block.
            var phone = new Phone();
            phone.Run(Phone.SignIn);
            var agent = phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single();
            // The prospects exist locally only after this list page has loaded them, and the
            // lookup below needs them there.
            phone.Navigate($"/NavigationPage/ProspectListPage?AgentId={agent.Id}");
            // Single throws unless exactly one stored prospect has this first name.
            var funke = phone.App.Container.Resolve<IProspectRepository>().GetAll().Result.Single(p => p.FirstName == "FUNKE");
            var repository = phone.App.Container.Resolve<IProductPlansRepository>();
            // Ids and dates are written into the callers' own objects, so tests can later pass the
            // same objects to Stored.
            for (int i = 0; i < plans.Length; i++)
            {
                plans[i].Id = Guid.NewGuid();
                plans[i].ProspectId = funke.Id;
                // Each plan's creation date is one day after the previous one, in argument order.
                plans[i].DateCreated = new DateTime(2026, 1, 1).AddDays(i);
                repository.SaveProductPlanAsync(plans[i]).Wait();
            }
            phone.Navigate($"/NavigationPage/ProspectViewDetails?AgentId={agent.Id}&ProspectId={funke.Id}");
            // "show" prints the log without changing it, giving the screen whose element numbers
            // later taps rely on.
            return (phone, phone.Run("show"));
        }

        /// <summary>
        /// Reads the plan back from the repository, so assertions see what was saved rather than
        /// the in-memory object.
        /// </summary>
        private static ProductPlan Stored(Phone phone, ProductPlan plan) =>
            phone.App.Container.Resolve<IProductPlansRepository>().GetProductPlanByProductPlanId(plan.Id).Result;

        [Fact]
        public void TheProspectsPlansAreListedWithTheirIdsAndAddProductAddsAnother()
        {
            var quoted = new ProductPlan { PlanCategory = "Auto Plus", QuoteId = "Q-70001", IsQuoteId = true };
            var cased = new ProductPlan { PlanCategory = "Life Savings", CaseId = "CASE-3002", IsCaseId = true, IsMailSent = true };
            var (phone, screen) = ProductLogWith(quoted, cased);
            using (phone)
            {
                Assert.Contains("FUNKE ADEYEMI", screen);
                Assert.Contains("row: Auto Plus | Quote ID: | Q-70001 | Referral Link | Refresh\n", screen);
                // A plan with a case shows booking and status buttons in place of Refresh.
                Assert.Contains("row: Life Savings | Case ID: | CASE-3002 | Referral Link | Initiate Booking | Check Case Status\n", screen);

                // Registration again, the prospect's details shown: [13] policy class, [14] policy type, [15] Proceed.
                var registration = phone.Run("tap 1");
                // These picks follow "tap 1", so they are made on the registration page; Proceed
                // must return to the log with a third row.
                var output = phone.Run("pick 13 Travel", "pick 14 General Travel", "tap 15");

                Assert.Contains("[4] First Name: FUNKE", registration);
                // The title field is shown disabled when the registration is opened from an
                // existing prospect.
                Assert.Contains("[3] Title: Miss (disabled)", registration);
                Assert.IsType<ProductLogPage>(phone.Top);
                var log = output.Substring(output.LastIndexOf("== Product Log ==", StringComparison.Ordinal));
                Assert.Contains("row: Auto Plus", log);
                Assert.Contains("row: Life Savings", log);
                Assert.Contains("row: General Travel | Referral Link | Book Now", log);
            }
        }

        [Fact]
        public void RefreshReportsAnUnpaidQuoteAndStoresThePolicyOfAPaidOne()
        {
            // The amount "45250" is stored without decimals; after a paid refresh it must read
            // "45250.00".
            var plan = new ProductPlan { PlanCategory = "Auto Classic", QuoteId = "Q-50017", IsQuoteId = true, AmountPaid = "45250" };
            var (phone, screen) = ProductLogWith(plan);
            using (phone)
            {
                // The first Refresh runs before the fixture has any payment for this quote, so it
                // must report the quote unpaid.
                var unpaid = phone.Run(Tap(screen, "(Refresh)"), "Ok");
                _fixture.State.MarkPaid("Q-50017");
                // The Refresh number is taken from the unpaid output, because the alert and its Ok
                // reprint the screen.
                var paid = phone.Run(Tap(unpaid, "(Refresh)"), "Ok");

                Assert.Contains("No payment has been received for quote Q-50017 yet.", unpaid);
                var stored = Stored(phone, plan);
                Assert.StartsWith("POL/", stored.PolicyId);
                Assert.Equal("45250.00", stored.AmountPaid);
                Assert.True(stored.IsPolicyId);
                Assert.Contains("Payment received. Policy ID: " + stored.PolicyId, paid);
                Assert.Contains($"Policy ID: | {stored.PolicyId} | Referral Link | Refresh | Send Certificate", paid);
            }
        }

        [Fact]
        public void CaseStatusIsShownAndOnlyAnApprovedCaseOfAPlanNotBookedIsBooked()
        {
            // The three plans cover the cases of this test: a case not yet approved, no case at
            // all, and a plan that already has a policy.
            var plan = new ProductPlan { PlanCategory = "Life Savings", CaseId = "CASE-3002", IsCaseId = true, IsMailSent = true };
            var noCase = new ProductPlan { PlanCategory = "Edu Plan", IsMailSent = true };
            var booked = new ProductPlan { PlanCategory = "Instant Plan", CaseId = "CASE-3001", PolicyId = "IP/2026/00001", IsPolicyId = true, IsMailSent = true };
            var (phone, screen) = ProductLogWith(plan, noCase, booked);
            using (phone)
            {
                var status = phone.Run(TapIn(screen, "Life Savings", "Check Case Status"), "Ok");
                var booking = phone.Run(TapIn(status, "Life Savings", "Initiate Booking"), "Ok");
                // Both refusals run in one call; each "Ok" closes its alert so that the next tap
                // reaches the log.
                var refused = phone.Run(TapIn(booking, "Edu Plan", "Initiate Booking"), "Ok", TapIn(booking, "Instant Plan", "Initiate Booking"), "Ok");

                Assert.Contains("Case CASE-3002: Pending", status);
                Assert.Contains("Case CASE-3002 is not approved yet.", booking);
                Assert.Null(Stored(phone, plan).PolicyId);
                Assert.Contains("This plan has no case to book.", refused);
                Assert.Contains("The policy IP/2026/00001 has already been booked.", refused);
                Assert.Equal("IP/2026/00001", Stored(phone, booked).PolicyId);
                // Any message containing "Oooops" would mean a refusal surfaced as an error.
                Assert.DoesNotContain("Oooops", refused);
            }
        }

        [Fact]
        public void BookNowAndRetryBookingOpenTheBookingPageOfEachProductWithTheIds()
        {
            // The order of the categories must match the pages array below, since both are indexed
            // by i.
            var plans = new[] { "Auto Plus", "AutoGo", "General Travel", "Life Savings", "Edu Plan", "Instant Plan" }
                .Select(c => new ProductPlan { PlanCategory = c, IsNotPolicyId = true }).ToList();
            var retry = new ProductPlan { PlanCategory = "Auto Classic", IsRetryBooking = true };
            var (phone, screen) = ProductLogWith(plans.Append(retry).ToArray());
            using (phone)
            {
                var log = (ProductLogPageViewModel)phone.Top.BindingContext;
                var pages = new[] { typeof(MotorValuationPage), typeof(AutoGoBookingPage), typeof(TravelQuotePage), typeof(LifeSavingsBookingPage), typeof(EduplanBookingPage), typeof(InstantPlanBookingPage) };
                for (int i = 0; i < plans.Count; i++)
                {
                    var output = phone.Run(TapIn(screen, plans[i].PlanCategory, "Book Now"));
                    Assert.IsType(pages[i], phone.Top);
                    // The first two pages are checked by their printed fields; the rest by the ids
                    // carried in their view models.
                    if (i == 0)
                        Assert.Contains("Policy Type\nAuto Plus\n", output);
                    else if (i == 1)
                        Assert.Contains("First Name\nFUNKE\n", output);
                    else
                    {
                        // dynamic is used because the booking view models differ in type but all
                        // expose ProductPlan, SelectedProspect and LoggedAgent.
                        dynamic page = phone.Top.BindingContext;
                        Assert.Equal(plans[i].Id, (Guid)page.ProductPlan.Id);
                        Assert.Equal(log.SelectedProspect.Id, (Guid)page.SelectedProspect.Id);
                        Assert.Equal(log.LoggedAgent.Id, (Guid)page.LoggedAgent.Id);
                    }
                    // The output of "back" is the log again and becomes the screen for the next
                    // TapIn.
                    screen = phone.Run("back");
                }

                // A plan marked for retry offers Retry Booking instead of Book Now, and it leads
                // to the same valuation page as Auto Plus.
                var retried = phone.Run(TapIn(screen, "Auto Classic", "Retry Booking"));
                Assert.IsType<MotorValuationPage>(phone.Top);
                Assert.Contains("Policy Type\nAuto Classic\n", retried);
            }
        }

        [Fact]
        public void SendCertificateMailsEachProductsCertificateForAPaidPlanAndShowsItSent()
        {
            var state = _fixture.State;
            state.MarkPaid("Q-60021");
            // Marking the quote paid first lets PolicyFor give the policy that the fixture issues
            // for it.
            var motor = new ProductPlan { PlanCategory = "Auto Plus", QuoteId = "Q-60021", PolicyId = state.PolicyFor("Q-60021"), IsPolicyId = true };
            var travelPolicy = state.BookTravelPolicy(new BackOffice.TravelBookingRequest { CoverStartDate = DateTime.Today.AddDays(7), FirstName = "FUNKE", LastName = "ADEYEMI", PassportNumber = "A0712345", PassportDocument = "cGFzc3BvcnQ=" });
            var travel = new ProductPlan { PlanCategory = "General Travel", PolicyId = travelPolicy, IsPolicyId = true };
            var eduPolicy = state.BookLife(new BackOffice.LifeBookingRequest { CustomerName = "FUNKE ADEYEMI", ProductName = "Edu Plan", Premium = 10000, LifeCover = 500000 });
            var edu = new ProductPlan { PlanCategory = "Edu Plan", PolicyId = eduPolicy, IsPolicyId = true };
            var (phone, screen) = ProductLogWith(motor, travel, edu);
            using (phone)
            {
                var output = phone.Run(TapIn(screen, "Auto Plus", "Send Certificate"), "Ok");
                output = phone.Run(TapIn(output, "General Travel", "Send Certificate"), "Ok");
                output = phone.Run(TapIn(output, "Edu Plan", "Send Certificate"), "Ok");

                var mails = _fixture.Mails().Where(m => m.Contains("To: funke.adeyemi@mail.example")).ToList();
                Assert.Contains(mails, m => m.Contains("Your policy certificate " + motor.PolicyId) && m.Contains("PolicyType: Auto Plus"));
                Assert.Contains(mails, m => m.Contains("Travel insurance certificate " + travelPolicy) && m.Contains("Insured: FUNKE ADEYEMI"));
                Assert.Contains(mails, m => m.Contains("Edu Plan certificate " + eduPolicy) && m.Contains("Insured: FUNKE ADEYEMI"));
                // Sending a certificate from the log leaves IsMailSent false on every plan.
                Assert.All(new[] { motor, travel, edu }, plan => Assert.False(Stored(phone, plan).IsMailSent));
                Assert.Contains("The certificate has been mailed to funke.adeyemi@mail.example.", output);
                // Only the newest screen is checked: no row offers Initiate Booking once its
                // policy exists.
                Assert.DoesNotContain("(Initiate Booking)", output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal)));
                Assert.DoesNotContain("Oooops", output);
            }
        }

        [Fact]
        public void AnApprovedCasesMailIsResentItsStatusShownAndItsPolicyBooked()
        {
            // IsNotMailSent is what makes the row offer Resend Mail.
            var plan = new ProductPlan { PlanCategory = "Life Savings", CaseId = "CASE-3001", IsCaseId = true, IsNotMailSent = true };
            var (phone, screen) = ProductLogWith(plan);
            using (phone)
            {
                var agent = ((ProductLogPageViewModel)phone.Top.BindingContext).LoggedAgent;
                var resent = phone.Run(Tap(screen, "(Resend Mail)"), "Ok");
                var status = phone.Run(Tap(resent, "(Check Case Status)"), "Ok");
                var booked = phone.Run(Tap(status, "(Initiate Booking)"), "Ok");
                // A second booking must be refused, and the check below confirms the stored policy
                // id did not change.
                var again = phone.Run(Tap(booked, "(Initiate Booking)"), "Ok");

                Assert.Contains("A mail has been sent to your inbox", resent);
                Assert.Contains(_fixture.Mails(), m => m.Contains("To: " + agent.EmailAddress) && m.Contains("Case CASE-3001 created"));
                Assert.Contains("Case CASE-3001: Approved", status);
                var stored = Stored(phone, plan);
                Assert.StartsWith("LS/", stored.PolicyId);
                Assert.True(stored.IsPolicyId);
                Assert.Contains("The policy has been booked. Policy ID: " + stored.PolicyId, booked);
                Assert.Contains($"Policy ID: | {stored.PolicyId} |", booked);
                Assert.Contains($"The policy {stored.PolicyId} has already been booked.", again);
                Assert.Equal(stored.PolicyId, Stored(phone, plan).PolicyId);
            }
        }
    }
}
