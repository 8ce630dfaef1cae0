/*
 * Books the life products end to end against a back office shared by the class. Each test signs
 * in, stores a prospect of a chosen age with an unbooked plan, and deep-links into the product's
 * booking page with the prospect, agent and plan ids. Scripts then type figures and check the
 * premiums and cover printed, the refusal of values below a frequency's minimum, and the walk
 * through the summary page to a booked policy. AssertBooked checks the stored plan, the mailed
 * certificate and the product log row that follow a booking.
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
    public class LifeTests : IClassFixture<BackOfficeFixture>
    {
        // LoginPage [6] opens the external login: [2] agent code, [3] user name, [4] password, [6] Login.
        private static readonly string[] ExternalSignIn = { "tap 6", "type 2 EX2002", "type 3 femi", "type 4 Femi#2002", "tap 6" };
        /// <summary>
        /// The alert text that every refusal below a frequency's minimum contribution shows.
        /// </summary>
        private const string Refused = "Value entered does not match the required value for the payment frequency selected";
        private readonly BackOfficeFixture _fixture;

        public LifeTests(BackOfficeFixture fixture) => _fixture = fixture;

        /// <summary>Signs in, keeps a prospect of the age and a plan of the category, and opens the booking page for them.</summary>
        private static (Phone Phone, ProductPlan Plan, string Email) Open(string page, string category, int age = 30, string[] signIn = null)
        {
            var phone = new Phone();
            phone.Run(signIn ?? Phone.SignIn);
            var agent = phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single();
            // The birthdate lies ten days past the age-th birthday, so the age is exactly age and
            // the age at next birthday is age plus one, away from any birthday boundary; age 44
            // gives 45. A fresh email per prospect keeps mail checks to this test's own mails.
            var prospect = new Prospect
            {
                Id = Guid.NewGuid(), FirstName = "Kemi", LastName = "Adeyemi", Email = $"kemi.{Guid.NewGuid():N}@mail.example",
                CustomerNumber = "CU3001", Birthdate = DateTime.Today.AddYears(-age).AddDays(-10)
            };
            phone.App.Container.Resolve<IProspectRepository>().SaveProspectClientAsync(prospect).Wait();
            // IsNotPolicyId marks the plan as not yet booked; AssertBooked checks that booking
            // flips it.
            var plan = new ProductPlan { Id = Guid.NewGuid(), ProspectId = prospect.Id, PlanCategory = category, IsNotPolicyId = true };
            phone.App.Container.Resolve<IRepositoryManager>().Connection.InsertAsync(plan).Wait();
            // A deep link through the master-detail and navigation pages, carrying the prospect,
            // agent and plan ids in the query.
            phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/{page}?ProspectId={prospect.Id}&AgentId={agent.Id}&ProductPlanId={plan.Id}");
            return (phone, plan, prospect.Email);
        }

        /// <summary>The plan as stored after the summary's Proceed: booked with its premium, the certificate mailed, and the product log shown with its policy id and no Initiate Booking.</summary>
        private void AssertBooked(Phone phone, ProductPlan plan, string email, string certificate, string premium, string output)
        {
            var stored = phone.App.Container.Resolve<IProductPlansRepository>().GetProductPlanByProductPlanId(plan.Id).Result;
            Assert.False(string.IsNullOrEmpty(stored.PolicyId));
            Assert.True(stored.IsPolicyId);
            Assert.False(stored.IsNotPolicyId);
            Assert.Equal((false, false), (stored.IsMailSent, stored.IsNotMailSent));
            Assert.Equal(premium, stored.AmountPaid);
            // Exactly one mail to the prospect carries the certificate title.
            var mail = Assert.Single(_fixture.Mails(), m => m.Contains("To: " + email) && m.Contains(certificate));
            Assert.Contains("Policy Id: " + stored.PolicyId, mail);
            Assert.IsType<ProductLogPage>(phone.Top);
            // The log row lists the category, the policy id and the row's actions, with no
            // Initiate Booking action left.
            Assert.Contains($"row: {plan.PlanCategory} | Policy ID: | {stored.PolicyId} | Referral Link | Send Certificate\n", output);
        }

        // LifeSavingsBookingPage: [1] frequency, [2] duration, [3] contribution, [4] Proceed.
        // LifeProductSummaryPage: [1] beneficiary name, [2] beneficiary type, [3] Add, [4] Proceed; each beneficiary row comes first.
        [Fact]
        public void LifeSavingsWorksOutTheCoverRefusesALowContributionAndBooks()
        {
            var (phone, plan, email) = Open("LifeSavingsBookingPage", "Life Savings");
            using (phone)
            {
                // The contribution first, then the duration.
                var output = phone.Run("pick 1 Monthly", "type 3 2500", "type 2 10");
                // Monthly 2,500 is 30,000 a year; the cover is five times that, 150,000; ten years
                // give 300,000 in total.
                Assert.Contains("Annual Premium: 30,000.00", output);
                Assert.Contains("Life Cover: 150,000.00", output);
                Assert.Contains("Total Premium: 300,000.00", output);

                // 1,500 a month is below the monthly minimum, so the alert shows and the
                // contribution, annual premium and cover all fall back to 0.
                output = phone.Run("type 3 1500", "Ok");
                Assert.Contains(Refused, output);
                var page = (LifeSavingsBookingPageViewModel)phone.Top.BindingContext;
                Assert.Equal((0m, 0m, 0m), (page.Contribution, page.AnnualPremium, page.LifeCoverValue));

                // Retyping 2,500 restores the figures before Proceed opens the summary, which
                // repeats the cover and total.
                output = phone.Run("type 3 2500", "tap 4");
                Assert.IsType<LifeProductSummaryPage>(phone.Top);
                Assert.Contains("Life Cover: 150,000.00", output);
                Assert.Contains("Total Premium: 300,000.00", output);
                // Adds one beneficiary, then taps 5: Proceed, moved down by the beneficiary row
                // placed first.
                output = phone.Run("type 1 Tolu Adeyemi", "type 2 Child", "tap 3", "tap 5", "Ok");
                Assert.Contains("row: Beneficiary Name | Tolu Adeyemi | Beneficiary Type | Child", output);
                Assert.Contains("The policy has been booked", output);
                AssertBooked(phone, plan, email, "Life Savings certificate", "2500", output);

                // Sent again from the product log, the certificate carries the booking's figures and beneficiaries.
                output = phone.Run(Tap(output, "row: Life Savings"), "Ok", TapIn(output, "Life Savings", "Send Certificate"), "Ok");
                Assert.Contains("Premium: 2500", output);
                var mails = _fixture.Mails().Where(m => m.Contains("To: " + email)).ToArray();
                // The booking's certificate and the resent one: both must carry every figure and
                // the beneficiary.
                Assert.Equal(2, mails.Length);
                foreach (var text in new[] { "Premium: 2,500.00 Monthly", "Life cover: 150,000.00", "Policy duration: 10 years", "Total premium: 300,000.00", "Beneficiary: Tolu Adeyemi (Child)" })
                    Assert.All(mails, mail => Assert.Contains(text, mail));
            }
        }

        // Any frequency other than monthly counts as two payments a year and has no minimum.
        [Fact]
        public void LifeSavingsCountsAnyOtherFrequencyAsTwoPaymentsAYear()
        {
            var (phone, _, _) = Open("LifeSavingsBookingPage", "Life Savings");
            using (phone)
            {
                // Half yearly: 1,500 twice a year is 3,000, the cover five times that is 15,000,
                // and five years give 15,000 in total, with no refusal.
                var output = phone.Run("pick 1 Half yearly", "type 2 5", "type 3 1500");
                Assert.DoesNotContain(Refused, output);
                Assert.Contains("Annual Premium: 3,000.00", output);
                Assert.Contains("Life Cover: 15,000.00", output);
                Assert.Contains("Total Premium: 15,000.00", output);
            }
        }

        // EduplanBookingPage: [2] frequency, [3] contribution, [4] years, [6] life cover, [7] Proceed.
        [Fact]
        public void EduPlanAcceptsTheMonthlyMinimumRefusesLessAndCoverAboveFiftyMillionAndBooks()
        {
            var (phone, plan, email) = Open("EduplanBookingPage", "Edu Plan");
            using (phone)
            {
                // The cover typed before any contribution is checked too.
                var output = phone.Run("type 6 60000000", "Ok");
                Assert.Contains("Life cover value can not be more than 50million naira", output);
                // The refused cover is reset to 0.
                Assert.Equal(0m, ((EduplanBookingPageViewModel)phone.Top.BindingContext).LifeCoverValue);

                // 4,999 a month is one short of the 5,000 accepted next, so it is refused and
                // reset to 0.
                output = phone.Run("pick 2 Monthly", "type 4 10", "type 3 4999", "Ok");
                Assert.Contains(Refused, output);
                Assert.Equal(0m, ((EduplanBookingPageViewModel)phone.Top.BindingContext).Contribution);

                output = phone.Run("type 3 5000");
                // 5,000 × 12 = 60,000 a year; the cover is 5 × 60,000 = 300,000; ten years give
                // 600,000.
                Assert.Contains("Annual Premium: 60,000.00", output);
                Assert.Contains("Life cover: 300000", output);
                Assert.Contains("Total Premium: 600,000.00", output);

                // Above 50 million the cover is refused again, even with a valid contribution.
                output = phone.Run("type 6 60000000", "Ok");
                Assert.Contains("Life cover value can not be more than 50million naira", output);
                Assert.Equal(0m, ((EduplanBookingPageViewModel)phone.Top.BindingContext).LifeCoverValue);

                // Proceed mails the projection sheet at once; its minimum benefit equals the
                // 600,000 total premium.
                phone.Run("type 3 5000", "tap 7");
                Assert.IsType<LifeProductSummaryPage>(phone.Top);
                var sheet = Assert.Single(_fixture.Mails(), m => m.Contains("To: " + email));
                Assert.Contains("Edu-plan projection sheet", sheet);
                Assert.Contains("Minimum benefit: 600,000.00", sheet);

                // Tap 4 is Proceed on the summary, since no beneficiary was added.
                output = phone.Run("tap 4", "Ok");
                Assert.Contains("The policy has been booked", output);
                AssertBooked(phone, plan, email, "Edu Plan certificate", "5000", output);
            }
        }

        // The annual, quarterly and half-yearly branches: each its own minimum and payments a year.
        [Fact]
        public void EduPlanHoldsEachFrequencyToItsMinimum()
        {
            var (phone, _, _) = Open("EduplanBookingPage", "Edu Plan");
            using (phone)
            {
                var page = (EduplanBookingPageViewModel)phone.Top.BindingContext;
                // Each minimum times its payments a year makes 60,000: 60,000 × 1, 15,000 × 4,
                // 30,000 × 2; one below is refused. The two-year term gives a cover of 300,000 and
                // a total of 120,000.
                foreach (var (frequency, low, minimum, annual) in new[] { ("Annual", 59999, 60000, 60000m), ("Quarterly", 14999, 15000, 60000m), ("Half yearly", 29999, 30000, 60000m) })
                {
                    Assert.Contains(Refused, phone.Run($"pick 2 {frequency}", "type 4 2", $"type 3 {low}", "Ok"));
                    Assert.Equal(0m, page.AnnualPremium);
                    Assert.DoesNotContain(Refused, phone.Run($"type 3 {minimum}"));
                    Assert.Equal((annual, annual * 5, annual * 2), (page.AnnualPremium, page.LifeCoverValue, page.TotalPremium));
                }
            }
        }

        // InstantPlanBookingPage: [1] premium, [3] branch, [4] DSA, [5] Next.
        [Fact]
        public void InstantPlanListsThePremiumsForTheAgeAndBooksTheChosenOne()
        {
            var (phone, plan, email) = Open("InstantPlanBookingPage", "Instant Plan");
            using (phone)
            {
                // The premium picked sets the frequency, sum assured and duration; the branch
                // brings Lagos Retail into the output.
                var shown = phone.Run("pick 1 333.33 Monthly (Sum Assured 1,000,000)", "pick 3 Lagos Island Life", "pick 4 Bola Ade");
                Assert.Contains("Lagos Retail", shown);
                var page = (InstantPlanBookingPageViewModel)phone.Top.BindingContext;
                // A one-year premium of 4,000 comes to 333.33 a month.
                Assert.Equal(("Monthly", 1000000m, 1, 4000m), (page.PaymentFrequency, page.SumAssured, page.PolicyDuration, page.TotalPremium));

                var output = phone.Run("tap 5");
                Assert.IsType<LifeProductSummaryPage>(phone.Top);
                Assert.Contains("Premium: 333.33", output);
                output = phone.Run("tap 4", "Ok");
                Assert.Contains("The policy has been booked", output);
                AssertBooked(phone, plan, email, "Instant Plan certificate", "333.33", output);
            }
        }

        // The premiums follow the rate of the age band that holds the age at next birthday; an external agent picks no SLG.
        [Fact]
        public void InstantPlanPremiumsFollowTheAgeBand()
        {
            // At 44 years and ten days the age at next birthday is 45, which lies in another band
            // than the 31 of the default prospect.
            var (phone, _, _) = Open("InstantPlanBookingPage", "Instant Plan", age: 44, signIn: ExternalSignIn);
            using (phone)
            {
                var output = phone.Run("show");
                // The monthly premium listed for a 1,000,000 sum assured rises to 541.67, and the
                // age-31 premium is gone.
                Assert.Contains("541.67 Monthly (Sum Assured 1,000,000)", output);
                Assert.DoesNotContain("333.33 Monthly", output);
                Assert.Equal(45, ((InstantPlanBookingPageViewModel)phone.Top.BindingContext).AgeAtNextBirthday);
                // The external agent's sign-in brings Abuja Retail and no SLG Names picker.
                Assert.Contains("Abuja Retail", output);
                Assert.DoesNotContain("SLG Names", output);
            }
        }
    }
}
