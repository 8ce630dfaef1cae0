/*
 * Exercises the prospect screens end to end by driving a console-rendered phone with scripted
 * commands ("type", "pick", "date", "tap", "show", "back") and asserting on the printed screens.
 * Each test starts a fresh Phone, signs in, and navigates by route with the signed-in agent's id.
 * It then checks up to three places: the printed output, the phone's local repositories resolved
 * from the app container, and the BackOfficeFixture state that holds the server-side records.
 * Because that fixture is shared across the class, back-office assertions look for specific
 * records or compare counts rather than assuming an empty store.
 */
using System;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.ViewModels;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    /// <summary>
    /// xUnit creates one BackOfficeFixture for the whole class, so prospects saved at the back
    /// office by one test stay visible to the others.
    /// </summary>
    public class ProspectTests : IClassFixture<BackOfficeFixture>
    {

        // ProspectRegistrationPage: [3] title, [4] first, [6] last name, [7] gender, [8] birth date, [9] phone,
        // [10] email, [11] address, [12] consent, [13] policy class, [14] policy type, [15] Proceed.
        private static readonly string[] Details =
        {
            "pick 3 Mrs", "type 4 Ngozi", "pick 7 Female", "date 8 1990-05-17", "type 9 08012345678",
            "type 10 ngozi.eze@mail.example", "type 11 3 Marina Road", "pick 13 Motor", "pick 14 Auto Plus"
        };

        /// <summary>
        /// Gives access to the back office's recorded data through State.Data, and is set once
        /// through the constructor.
        /// </summary>
        private readonly BackOfficeFixture _fixture;

        public ProspectTests(BackOfficeFixture fixture) => _fixture = fixture;

        /// <summary>
        /// Runs the scripted sign-in and returns the agent stored locally. Single throws, failing
        /// the test, if the sign-in stored no agent or more than one, and .Result blocks on the
        /// repository task.
        /// </summary>
        private static Agent SignedIn(Phone phone)
        {
            phone.Run(Phone.SignIn);
            return phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single();
        }

        /// <summary>
        /// Reads the local prospect store afresh on each call, so it must be called after the steps
        /// whose effect is being checked.
        /// </summary>
        private static Prospect[] LocalProspects(Phone phone) => phone.App.Container.Resolve<IProspectRepository>().GetAll().Result.ToArray();

        /// <summary>
        /// Same for product plans. Used to prove that a plan was or was not created.
        /// </summary>
        private static ProductPlan[] LocalPlans(Phone phone) => phone.App.Container.Resolve<IProductPlansRepository>().GetAll().Result.ToArray();

        /// <summary>Navigates within a console run, so that an alert shown on arrival is printed and answered.</summary>
        internal static string Open(Phone phone, string route, params string[] lines)
        {
            // The navigation is queued on the main-thread dispatcher instead of awaited, so it
            // only runs once phone.Run starts processing the lines.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => phone.App.Container.Resolve<Prism.Navigation.INavigationService>().NavigateAsync(route));
            return phone.Run(lines);
        }

        /// <summary>
        /// Carries the signed-in agent's id as the AgentId navigation parameter of the list page.
        /// </summary>
        private static string ListPage(Agent agent) => $"/NavigationPage/ProspectListPage?AgentId={agent.Id}";

        [Fact]
        public void TheAgentsProspectsAreListedAndTypingANameFiltersThem()
        {
            using var phone = new Phone();
            var agent = SignedIn(phone);
            phone.Navigate(ListPage(agent));

            // [2] the search bar.
            var output = phone.Run("show", "type 2 fu");
            // The output echoes each command after "> ", so cutting at the last echo of the filter
            // command keeps only what was printed once filtering applied. If the echo were
            // missing, LastIndexOf would return -1 and Substring would throw.
            var filtered = output.Substring(output.LastIndexOf("> type 2 fu", StringComparison.Ordinal));
            // Typing nothing into the search bar brings the full list back, and this output is
            // what the loop below checks.
            var restored = phone.Run("type 2");

            foreach (var name in new[] { "FUNKE ADEYEMI", "EMEKA NWOSU", "CHIOMA OKAFOR" })
                Assert.Contains("row: " + name, restored);
            // Checked against the whole output, including the unfiltered "show", so the other
            // agent's prospect never appeared at all.
            Assert.DoesNotContain("SEGUN BALOGUN", output);   // another agent's prospect
            Assert.Contains("row: FUNKE ADEYEMI", filtered);
            Assert.DoesNotContain("EMEKA NWOSU", filtered);
            // Checks the local repository, not just the screen: the synced prospect keeps its
            // customer number and has a computed age.
            Assert.Contains(LocalProspects(phone), p => p.FirstName == "EMEKA" && p.CustomerNumber == "CU100234" && p.Age > 0);
        }

        [Fact]
        public void AProspectAddedIsSavedAtTheBackOfficeAndLocallyAndItsProductLogOpens()
        {
            using var phone = new Phone();
            var agent = SignedIn(phone);
            phone.Navigate(ListPage(agent));

            // [1] Add New Prospect; [6] last name, [12] consent, [15] Proceed.
            var output = phone.Run(new[] { "tap 1" }.Concat(Details).Concat(new[] { "type 6 Eze", "tap 12", "tap 15" }).ToArray());

            // Proceed saves the prospect and moves on to the product log rather than back to the
            // list.
            Assert.IsType<ProductLogPage>(phone.Top);
            Assert.Contains("NGOZI EZE", output);
            Assert.Contains("row: Auto Plus", output);
            // The back office holds the names upper-cased, and CreatedBy is the signing-in agent's
            // code.
            Assert.Contains(_fixture.State.Data.Prospects, p => p.FirstName == "NGOZI" && p.LastName == "EZE" && p.CreatedBy == "AG1001");
            var prospect = LocalProspects(phone).Single(p => p.FirstName == "NGOZI");
            Assert.Equal(new DateTime(1990, 5, 17), prospect.Birthdate);
            // Age is compared with the app's own calculator rather than a fixed number, so the
            // test does not go stale as the current date moves.
            Assert.Equal(phone.App.Container.Resolve<ICalculatorService>().GetInsuranceAge(prospect.Birthdate, null), prospect.Age);
            // Exactly one plan was created, from the [14] policy type, and it is tied to the new
            // prospect's id.
            var plan = Assert.Single(LocalPlans(phone));
            Assert.Equal(("Auto Plus", prospect.Id), (plan.PlanCategory, plan.ProspectId));

            // Back past the registration page, the list shows the prospect added.
            output = phone.Run("back", "back");
            Assert.IsType<ProspectListPage>(phone.Top);
            // Cutting at the last "== " keeps only the last page printed, the list after two
            // backs, so the row cannot be matched from an earlier screen.
            Assert.Contains("row: NGOZI EZE", output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal)));
        }

        [Fact]
        public void SavingWithoutTheLastNameOrWithoutConsentIsRefused()
        {
            using var phone = new Phone();
            var agent = SignedIn(phone);
            // Count taken first, because other tests in the class may already have added prospects
            // at the back office.
            var held = _fixture.State.Data.Prospects.Count;
            phone.Navigate($"/NavigationPage/ProspectRegistrationPage?AgentId={agent.Id}");

            // Details has no last name, so the first Proceed is refused. "Ok" answers the alert,
            // and the next run does not retype the other fields.
            var noLastName = phone.Run(Details.Concat(new[] { "tap 12", "tap 15", "Ok" }).ToArray());
            // Consent was ticked in the first run, so this second tap of [12] clears it. Now the
            // last name is present but consent is not.
            var noConsent = phone.Run("type 6 Eze", "tap 12", "tap 15", "Ok");

            Assert.Contains("Please fill in the title, names", noLastName);
            Assert.Contains("consent to the data privacy policy is required", noConsent);
            Assert.IsType<ProspectRegistrationPage>(phone.Top);
            // Neither refusal wrote anything locally, and the count check below shows nothing
            // reached the back office either.
            Assert.Empty(LocalProspects(phone));
            Assert.Empty(LocalPlans(phone));
            Assert.Equal(held, _fixture.State.Data.Prospects.Count);
        }

        [Fact]
        public void SelectingAProspectOpensItsProductLog()
        {
            using var phone = new Phone();
            var agent = SignedIn(phone);
            phone.Navigate(ListPage(agent));

            var list = phone.Run("show");
            // Rows are printed with a bracketed number before "row:", so the line for the seeded
            // prospect carries the number to tap.
            var row = list.Split('\n').First(l => l.Contains("row: EMEKA NWOSU"));
            // A tap that fails (here with no agent) leaves the list ready for the next one.
            var viewModel = (ProspectListPageViewModel)phone.Top.BindingContext;
            // The page's BindingContext is the view model, so setting LoggedAgent on it directly
            // produces the failing tap without another sign-in.
            viewModel.LoggedAgent = null;
            // Substring(1, IndexOf(']') - 1) takes the characters between the brackets. For "[4]
            // row: ..." IndexOf is 2, so Substring(1, 1) yields "4".
            phone.Run("tap " + row.Substring(1, row.IndexOf(']') - 1));
            Assert.IsType<ProspectListPage>(phone.Top);
            viewModel.LoggedAgent = agent;
            var output = phone.Run("tap " + row.Substring(1, row.IndexOf(']') - 1));

            Assert.IsType<ProductLogPage>(phone.Top);
            Assert.Contains("EMEKA NWOSU", output);
            // The product log header shows the linked customer number in parentheses.
            Assert.Contains("(CU100234)", output);
            Assert.Contains("image: Client_Male.png", output);
        }

        [Fact]
        public void CustomerSearchLinksAKnownNumberAndReportsAnUnknownOne()
        {
            using var phone = new Phone();
            var agent = SignedIn(phone);
            phone.Navigate(ListPage(agent));
            // Opening the list first fills the local store with the agent's prospects. The refusal
            // test skips the list, and its store stays empty.
            var chioma = LocalProspects(phone).Single(p => p.FirstName == "CHIOMA");
            phone.Navigate($"/NavigationPage/ProspectViewDetails?AgentId={agent.Id}&ProspectId={chioma.Id}");

            // Product log: [2] Search customer. Customer data page: [1] search, then the row, [3] its switch, [4] Proceed.
            var unknown = phone.Run("tap 2", "type 1 CU999999", "Ok");
            // The unknown number left the customer data page open, so this search is typed into
            // the same [1] field without tapping [2] again.
            var output = phone.Run("type 1 CU100871", "tap 3", "tap 4");

            Assert.Contains("No customer has the number CU999999.", unknown);
            Assert.Contains("row: CU100871 | CHIOMA OKAFOR", output);
            Assert.IsType<ProductLogPage>(phone.Top);
            // Only the last product log printed is checked, the one reached by Proceed.
            Assert.Contains("(CU100871)", output.Substring(output.LastIndexOf("== Product Log ==", StringComparison.Ordinal)));
            // The link is stored both on the phone and at the back office.
            Assert.Equal("CU100871", LocalProspects(phone).Single(p => p.Id == chioma.Id).CustomerNumber);
            Assert.Equal("CU100871", _fixture.State.Data.Prospects.Single(p => p.FirstName == "CHIOMA").CustomerNumber);

            // Back past the customer data page, the first product log shows the number linked.
            output = phone.Run("back", "back");
            Assert.IsType<ProductLogPage>(phone.Top);
            // Going back re-shows the first product log, which now has the number and no search
            // button.
            var log = output.Substring(output.LastIndexOf("== Product Log ==", StringComparison.Ordinal));
            Assert.Contains("(CU100871)", log);
            Assert.DoesNotContain("Search customer", log);
        }

        [Fact]
        public void GeneralLogListsTheAgentsPlansByPolicyIdElseCaseIdAndSaysWhenThereAreNone()
        {
            using var phone = new Phone();
            var agent = SignedIn(phone);
            // Opened before any plan exists, so its alert is printed and answered inside Open.
            var empty = Open(phone, $"/NavigationPage/GeneralLogPage?AgentId={agent.Id}", "Ok");

            var prospects = phone.App.Container.Resolve<IProspectRepository>();
            var plans = phone.App.Container.Resolve<IProductPlansRepository>();
            // Saved straight into the local repositories. This prospect's CreatedBy matches the
            // signed-in agent's code, the value the add test checks, while the next one belongs to
            // another agent.
            var mine = new Prospect { Id = Guid.NewGuid(), FirstName = "ADA", LastName = "UKO", CustomerNumber = "CU200001", CreatedBy = "AG1001" };
            var theirs = new Prospect { Id = Guid.NewGuid(), FirstName = "BAYO", LastName = "ADE", CreatedBy = "AG1002" };
            prospects.SaveProspectClientAsync(mine).Wait();
            prospects.SaveProspectClientAsync(theirs).Wait();
            // One plan has both ids and one only a CaseId, so the output shows which id each row
            // prints.
            plans.SaveProductPlanAsync(new ProductPlan { Id = Guid.NewGuid(), ProspectId = mine.Id, PlanCategory = "Auto Plus", PolicyId = "POL-1", CaseId = "CASE-1" }).Wait();
            plans.SaveProductPlanAsync(new ProductPlan { Id = Guid.NewGuid(), ProspectId = mine.Id, PlanCategory = "Edu Plan", CaseId = "CASE-2" }).Wait();
            plans.SaveProductPlanAsync(new ProductPlan { Id = Guid.NewGuid(), ProspectId = theirs.Id, PlanCategory = "AutoGo", PolicyId = "POL-9" }).Wait();
            // Navigated again so the page reloads from the repositories filled above.
            phone.Navigate($"/NavigationPage/GeneralLogPage?AgentId={agent.Id}");
            var output = phone.Run("show");

            Assert.Contains("No products have been logged yet.", empty);
            Assert.Contains("ADA UKO | Customer No: | CU200001 | Policy Type: | Auto Plus | Policy ID: | POL-1", output);
            Assert.Contains("Policy Type: | Edu Plan | Case ID: | CASE-2", output);
            Assert.DoesNotContain("BAYO", output);
        }
    }
}
