using System;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    public class ProductLogTests : IClassFixture<BackOfficeFixture>
    {
        private static readonly string[] SignIn = { "type 2 adaeze", "type 3 Adaeze#1001", "tap 5" };

        private readonly BackOfficeFixture _fixture;

        public ProductLogTests(BackOfficeFixture fixture) => _fixture = fixture;

        /// <summary>Signs in, lists the agent's prospects (which keeps them locally), gives FUNKE ADEYEMI these plans and opens her product log.</summary>
        private static (Phone Phone, string Screen) ProductLogWith(params ProductPlan[] plans)
        {
            var phone = new Phone();
            phone.Run(SignIn);
            var agent = phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single();
            phone.Navigate($"/NavigationPage/ProspectListPage?AgentId={agent.Id}");
            var funke = phone.App.Container.Resolve<IProspectRepository>().GetAll().Result.Single(p => p.FirstName == "FUNKE");
            var repository = phone.App.Container.Resolve<IProductPlansRepository>();
            for (int i = 0; i < plans.Length; i++)
            {
                plans[i].Id = Guid.NewGuid();
                plans[i].ProspectId = funke.Id;
                plans[i].DateCreated = new DateTime(2026, 1, 1).AddDays(i);
                repository.SaveProductPlanAsync(plans[i]).Wait();
            }
            phone.Navigate($"/NavigationPage/ProspectViewDetails?AgentId={agent.Id}&ProspectId={funke.Id}");
            return (phone, phone.Run("show"));
        }

        private static ProductPlan Stored(Phone phone, ProductPlan plan) =>
            phone.App.Container.Resolve<IProductPlansRepository>().GetProductPlanByProductPlanId(plan.Id).Result;

        /// <summary>The number of the element on the last screen printed whose line holds <paramref name="text"/>.</summary>
        private static string Tap(string output, string text)
        {
            var screen = output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));
            var line = screen.Split('\n').First(l => l.StartsWith("[") && l.Contains(text));
            return "tap " + line.Substring(1, line.IndexOf(']') - 1);
        }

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
                Assert.Contains("row: Life Savings | Case ID: | CASE-3002 | Referral Link | Initiate Booking | Check Case Status\n", screen);

                // Registration again, the prospect's details shown: [13] policy class, [14] policy type, [15] Proceed.
                var registration = phone.Run("tap 1");
                var output = phone.Run("pick 13 Travel", "pick 14 General Travel", "tap 15");

                Assert.Contains("[4] First Name: FUNKE", registration);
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
            var plan = new ProductPlan { PlanCategory = "Auto Classic", QuoteId = "Q-50017", IsQuoteId = true, AmountPaid = "45250" };
            var (phone, screen) = ProductLogWith(plan);
            using (phone)
            {
                var unpaid = phone.Run(Tap(screen, "(Refresh)"), "Ok");
                _fixture.State.MarkPaid("Q-50017");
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
        public void CaseStatusIsShownAndACaseNotApprovedIsNotBooked()
        {
            var plan = new ProductPlan { PlanCategory = "Life Savings", CaseId = "CASE-3002", IsCaseId = true, IsMailSent = true };
            var (phone, screen) = ProductLogWith(plan);
            using (phone)
            {
                var status = phone.Run(Tap(screen, "(Check Case Status)"), "Ok");
                var booking = phone.Run(Tap(status, "(Initiate Booking)"), "Ok");

                Assert.Contains("Case CASE-3002: Pending", status);
                Assert.Contains("Case CASE-3002 is not approved yet.", booking);
                Assert.Null(Stored(phone, plan).PolicyId);
            }
        }
    }
}
