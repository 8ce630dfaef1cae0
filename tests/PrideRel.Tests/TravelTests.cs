/*
 * Exercises the travel insurance flow end to end on a console Phone: quoting on TravelQuotePage,
 * the quote display, traveller details with passports, booking a policy and mailing its
 * certificate through the back-office fixture. Each test signs in, inserts a prospect and a
 * product plan straight into the local connection, and opens pages by URI with the seeded ids as
 * query parameters. The checks read back the stored ProductPlan and TravelProduct rows and filter
 * the fixture's captured mails by recipient.
 */
using System;
using System.IO;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;
using static PrideRel.Tests.Phone;

namespace PrideRel.Tests
{
    public class TravelTests : IClassFixture<BackOfficeFixture>
    {
        /// <summary>
        /// Ten days ahead, formatted as yyyy-MM-dd, so the departure date passes the no-past-date
        /// rule. With 14 days of cover, the return date is today plus 24.
        /// </summary>
        private static readonly string Future = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd");

        // TravelQuotePage: [1] destination, [2] days, [3] departure date, [4] return date, [5] variant,
        // [6] group switch, [7] Get Quote; with the switch on, [7] "3 months - 18 years" and [11] Get Quote.
        // United Kingdom (loading 1.5), Economy (400 a day), 14 days, the prospect (40: factor 1)
        // and one child (factor 0.5): 400 x 1.5 x 14 x 1.5 = 12,600.
        private static readonly string[] UkEconomyForTwo =
            { "pick 1 United Kingdom", "type 2 14", $"date 3 {Future}", "pick 5 Economy", "tap 6", "type 7 1" };

        private readonly BackOfficeFixture _fixture;

        public TravelTests(BackOfficeFixture fixture) => _fixture = fixture;

        /// <summary>
        /// Holds the seeded rows. Ids formats them as the query string the travel pages read, and
        /// further parameters are appended with &amp;.
        /// </summary>
        private sealed class Seeded
        {
            public Prospect Prospect;
            public ProductPlan Plan;
            public Agent Agent;
            public string Ids => $"ProspectId={Prospect.Id}&AgentId={Agent.Id}&ProductPlanId={Plan.Id}";
        }

        /// <summary>Signs in and stores a prospect and a General Travel plan locally.</summary>
        private static Seeded SignInAndSeed(Phone phone, string email)
        {
            // Sign-in stores exactly one agent, and the Single call below relies on that to pick
            // the agent for the ids.
            phone.Run(Phone.SignIn);
            var connection = phone.App.Container.Resolve<IRepositoryManager>().Connection;
            var seeded = new Seeded
            {
                Prospect = new Prospect
                {
                    Id = Guid.NewGuid(), FirstName = "CHIDI", LastName = "OKAFOR", MiddleName = "EMEKA", Gender = 1,
                    Birthdate = new DateTime(1985, 6, 1), Age = 40, Email = email, MobileNumber = "08030001111",
                    Address = "12 ADEOLA ODEKU, VI", Nationality = "Nigeria"
                },
                Plan = new ProductPlan { Id = Guid.NewGuid(), PlanCategory = "General Travel", IsNotPolicyId = true },
                Agent = phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single()
            };
            // Set here because the initializer cannot read the prospect's new Id while it is still
            // building the object.
            seeded.Plan.ProspectId = seeded.Prospect.Id;
            // Wait blocks until each insert completes, so the page opened next sees both rows.
            connection.InsertAsync(seeded.Prospect).Wait();
            connection.InsertAsync(seeded.Plan).Wait();
            return seeded;
        }

        /// <summary>A single traveller's saved quote, and its traveller details page opened.</summary>
        private static void OpenDetailsForOne(Phone phone, Seeded seeded)
        {
            // No_of_Persons is 1, so the details page opened below has no traveller to add.
            var product = new TravelProduct
            {
                Id = Guid.NewGuid(), ProductPlanId = seeded.Plan.Id, FirstName = "CHIDI", LastName = "OKAFOR", Gender = "Male",
                Destination = "Ghana", Variant = "Economy", PolicyType = "Economy", PlanType = "General Travel", Duration = "7",
                No_of_Persons = "1", Premium = 2800, CoverStartDate = DateTime.Today.AddDays(5), CoverEndDate = DateTime.Today.AddDays(12)
            };
            phone.App.Container.Resolve<ITravelProductRepository>().SaveAsync(product).Wait();
            // The TravelProductId parameter points the details page at the quote just saved.
            phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/TravelDetailsPage?{seeded.Ids}&TravelProductId={product.Id}");
        }

        private static ProductPlan StoredPlan(Phone phone, Seeded seeded) =>
            phone.App.Container.Resolve<IProductPlansRepository>().GetProductPlanByProductPlanId(seeded.Plan.Id).Result;

        /// <summary>
        /// A mail matches only when its first line is exactly To: followed by the address and a
        /// newline.
        /// </summary>
        private string[] MailsTo(string email) => _fixture.Mails().Where(m => m.StartsWith("To: " + email + "\n")).ToArray();

        private static string Passport(Phone phone)
        {
            var passport = Path.Combine(phone.DataFolder, "passport.jpg");
            // The file is written into the phone's data folder, and its path is returned to answer
            // the passport upload prompt.
            File.WriteAllBytes(passport, new byte[] { 7, 7, 7 });
            return passport;
        }

        [Fact]
        public void QuoteGivesTheRateTablePremiumAndProceedOpensTheDisplay()
        {
            using var phone = new Phone();
            var seeded = SignInAndSeed(phone, "quote@mail.example");
            phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/TravelQuotePage?{seeded.Ids}");

            // Yesterday as the departure date must be refused before any premium is given; Cancel
            // dismisses the message and keeps the page open.
            var past = phone.Run("pick 1 United Kingdom", $"date 3 {DateTime.Today.AddDays(-1):yyyy-MM-dd}", "type 2 14", "tap 7", "Cancel");
            Assert.Contains("Travel Start Date cannot be earlier than current date", past);

            // With the group switch on, Get Quote moves from [7] to [11]. Cancel on the premium
            // prompt stays on TravelQuotePage, which the next run relies on.
            var output = phone.Run(UkEconomyForTwo.Concat(new[] { "tap 11", "Cancel" }).ToArray());
            Assert.Contains("Premium payable for the selected combination: NGN12,600.00", output);
            // The return date is departure plus duration, so today+10 plus 14 days gives today+24.
            // It is searched only in the output after the departure was entered.
            Assert.Contains(DateTime.Today.AddDays(24).ToString("dd/MM/yyyy"), output.Substring(output.LastIndexOf($"> date 3 {Future}")));
            Assert.IsType<TravelQuotePage>(phone.Top);

            output = phone.Run("tap 11", "Proceed");
            Assert.IsType<TravelQuoteDisplay>(phone.Top);
            var shown = output.Substring(output.LastIndexOf("> Proceed"));
            foreach (var text in new[] { "United Kingdom", "14 Days", "Economy", "NGN12,600.00", "Medical Expenses", "EUR 30,000" })
                Assert.Contains(text, shown);
            // Proceed saves one TravelProduct with the 12,600 premium and 2 persons (the prospect
            // and one child), linked to the seeded plan.
            var saved = Assert.Single(phone.App.Container.Resolve<IRepositoryManager>().Connection.Table<TravelProduct>().ToListAsync().Result);
            Assert.Equal(12600, saved.Premium);
            Assert.Equal("2", saved.No_of_Persons);
            Assert.Equal(seeded.Plan.Id, saved.ProductPlanId);

            // Student Travel asks destination list 2 and Pilgrimage Travel list 3, each priced from its own variants:
            // Canada (1.2) Worldwide (300 a day) 14 days = 5,040; Saudi Arabia (1.0) Pilgrimage Basic (500 a day) = 7,000;
            // and Worldwide (Pearl) is priced as PEW: United States (2.0), 900 a day, 14 days = 25,200.
            foreach (var (category, destination, variant, premium) in new[] { ("Student Travel", "Canada", "Worldwide", "NGN5,040.00"), ("Pilgrimage Travel", "Saudi Arabia", "Pilgrimage Basic", "NGN7,000.00"),
                ("General Travel", "United States", "Worldwide (Pearl)", "NGN25,200.00") })
            {
                // A fresh plan per case gives the page a different category. The group switch is
                // left off, so Get Quote is control [7].
                var plan = new ProductPlan { Id = Guid.NewGuid(), ProspectId = seeded.Prospect.Id, PlanCategory = category, IsNotPolicyId = true };
                phone.App.Container.Resolve<IRepositoryManager>().Connection.InsertAsync(plan).Wait();
                phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/TravelQuotePage?ProspectId={seeded.Prospect.Id}&AgentId={seeded.Agent.Id}&ProductPlanId={plan.Id}");
                output = phone.Run($"pick 1 {destination}", "type 2 14", $"date 3 {Future}", $"pick 5 {variant}", "tap 7", "Proceed");
                Assert.Contains("Premium payable for the selected combination: " + premium, output);
                Assert.IsType<TravelQuoteDisplay>(phone.Top);
            }
        }

        [Fact]
        public void BuyingWithASecondTravellerBooksThePolicyAndMailsTheCertificate()
        {
            using var phone = new Phone();
            var seeded = SignInAndSeed(phone, "buyer@mail.example");
            phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/TravelQuotePage?{seeded.Ids}");
            phone.Run(UkEconomyForTwo.Concat(new[] { "tap 11", "Proceed" }).ToArray());

            // TravelDetailsPage: [11] passport number, [14] passport file, [15] Add Traveller; once
            // tapped, [15]-[18] the traveller's fields and [19] Add Traveller; then [20] Proceed.
            var details = phone.Run("tap 1");
            // Tapping 1 on the quote display opens the details page prefilled from the seeded
            // prospect, and no Proceed is offered until the second traveller is added.
            Assert.IsType<TravelDetailsPage>(phone.Top);
            foreach (var text in new[] { "First Name: CHIDI", "Date of Birth: 01/06/1985", "Email Address: buyer@mail.example", "Country of Residence: Nigeria" })
                Assert.Contains(text, details);
            Assert.DoesNotContain("(Proceed)", details);

            var added = phone.Run("tap 15", "type 15 ADA", "type 16 OKAFOR", "date 17 2012-02-03", "type 18 B01234567", "tap 19");
            Assert.Contains("row: ADA OKAFOR | B01234567", added);
            // Tapping 14 raises the file prompt that the passport path answers; Ok dismisses the
            // confirmation that shows the policy ID.
            var output = phone.Run("tap 14", Passport(phone), "type 11 A09876543", "tap 20", "Ok");

            var plan = StoredPlan(phone, seeded);
            Assert.StartsWith("TRV/", plan.PolicyId);
            Assert.Contains("Policy ID: " + plan.PolicyId, output);
            Assert.True(plan.IsPolicyId);
            Assert.False(plan.IsNotPolicyId);
            Assert.Equal((false, false), (plan.IsMailSent, plan.IsNotMailSent));
            // AmountPaid holds the premium as text without separators: 12600.
            Assert.Equal("12600", plan.AmountPaid);
            Assert.IsType<ProductLogPage>(phone.Top);
            var log = output.Substring(output.LastIndexOf("== Product Log =="));
            Assert.Contains($"row: General Travel | Policy ID: | {plan.PolicyId} | Referral Link | Send Certificate\n", log);

            // Sent again from the product log, the certificate carries the booking's details.
            output = phone.Run(Tap(log, "row: General Travel"), "Ok", TapIn(log, "General Travel", "Send Certificate"), "Ok");
            Assert.Contains("Premium: 12600", output);
            var mails = MailsTo("buyer@mail.example");
            // There are two mails: the one sent on booking and the one sent from the log. Each
            // must carry both travellers, the prospect's passport number and the cover dates.
            Assert.Equal(2, mails.Length);
            foreach (var text in new[] { plan.PolicyId, "CHIDI OKAFOR, ADA OKAFOR", "A09876543", "United Kingdom", "NGN 12,600.00", $"Cover: {Future} to {DateTime.Today.AddDays(24):yyyy-MM-dd}" })
                Assert.All(mails, mail => Assert.Contains(text, mail));
        }

        [Fact]
        public void ProceedWithoutPassportNumberOrFileIsRefusedAndBooksNothing()
        {
            using var phone = new Phone();
            var seeded = SignInAndSeed(phone, "refused@mail.example");
            OpenDetailsForOne(phone, seeded);

            // One traveller: nothing to add, so [15] is Proceed.
            var output = phone.Run("tap 15", "Ok", "type 11 A09876543", "tap 15", "Ok");

            // The first Proceed has neither a passport number nor a file, and the second has only
            // the number, so each of the two messages appears.
            Assert.Contains("Please provide your passport number", output);
            Assert.Contains("Please upload the data page of your international passport", output);
            Assert.Null(StoredPlan(phone, seeded).PolicyId);
            Assert.Empty(MailsTo("refused@mail.example"));
        }

        [Fact]
        public void ACertificateThatCannotBeMailedIsReportedAndThePolicyKept()
        {
            using var phone = new Phone();
            // A null email leaves the certificate without a recipient, but the booking must still
            // store the policy and report the failed send.
            var seeded = SignInAndSeed(phone, null);
            OpenDetailsForOne(phone, seeded);

            var output = phone.Run("tap 14", Passport(phone), "type 11 A09876543", "tap 15", "Ok");

            var plan = StoredPlan(phone, seeded);
            Assert.StartsWith("TRV/", plan.PolicyId);
            Assert.True(plan.IsPolicyId);
            Assert.False(plan.IsNotMailSent);
            Assert.Contains("The certificate could not be sent", output);
        }

        [Fact]
        public void QuoteRefusesADurationOverTheGeneralCapAndAGroupWithNobodyInIt()
        {
            using var phone = new Phone();
            var seeded = SignInAndSeed(phone, "rules@mail.example");
            phone.Navigate($"PrideRel:///BaseMasterDetailPage/MyNavigationPage/TravelQuotePage?{seeded.Ids}");

            // 732 days is one over the 731-day cap. The group switch is then turned on with no
            // traveller counts, so Get Quote at [11] must refuse.
            var output = phone.Run("type 2 732", "Ok", "tap 6", "tap 11", "Ok");

            Assert.Contains("Maximum duration of cover is 731 days", output);
            Assert.Contains("Please specify the number of travellers in at least one of the age brackets", output);
            Assert.IsType<TravelQuotePage>(phone.Top);
        }
    }
}
