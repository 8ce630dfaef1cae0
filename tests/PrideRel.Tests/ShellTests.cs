/*
 * Drives the app's shell and account screens through the console phone: sign-in and the welcome
 * page, each menu entry, the profile, an external agent's first-time password, a
 * forgotten-password reset by mailed code, support feedback, the video pages and three roles'
 * commission pages. Every test starts a new Phone, and most sign in with SignInAndProceed before
 * choosing menu entries by number. Assertions read the printed screens, often cut down by Pages or
 * LastScreen. They also read the shared BackOfficeFixture's stored data, recorded tokens,
 * complaints and mails, plus the static AppSettings.IsLoggedIn flag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using PrideRel.Core.Utils;
using PrideRel.Services.Contracts;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    /// <summary>
    /// One fixture serves the whole class, so mails and records accumulate across tests and are
    /// searched with Contains or Last rather than counted.
    /// </summary>
    public class ShellTests : IClassFixture<BackOfficeFixture>
    {
        private readonly BackOfficeFixture _fixture;

        public ShellTests(BackOfficeFixture fixture) => _fixture = fixture;

        // LoginPage: [2] user name, [3] password, [5] Login; then the welcome page's [2] Proceed opens the shell.
        private static string[] SignInAndProceed(string userName, string password) =>
            new[] { $"type 2 {userName}", $"type 3 {password}", "tap 5", "tap 2" };

        /// <summary>
        /// Agents stored on the phone, read by blocking on the repository task.
        /// </summary>
        private static Models.Agent[] StoredAgents(Phone phone) =>
            phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.ToArray();

        /// <summary>The pages printed, in order, without the menu and without a page printed twice in a row.</summary>
        private static string[] Pages(string output)
        {
            // The menu is filtered out before duplicates are dropped, so "Home", "Menu", "Home"
            // collapses to one Home. A page revisited after another page is still listed again.
            var pages = new List<string>();
            foreach (var line in output.Split('\n').Where(l => l.StartsWith("== ") && l != "== Menu =="))
                if (pages.Count == 0 || pages.Last() != line)
                    pages.Add(line);
            // Trim strips '=' and spaces from both ends, so "== Home ==" becomes "Home".
            return pages.Select(p => p.Trim('=', ' ')).ToArray();
        }

        /// <summary>The last page printed.</summary>
        private static string LastScreen(string output) => output.Substring(output.LastIndexOf("\n== ", System.StringComparison.Ordinal));

        [Fact]
        public void ProceedOpensTheShellWhoseMenuOpensItsPagesAndLogOutReturnsToLogin()
        {
            string dataFolder;
            // keepData leaves the phone's data folder in place after disposal, so the restarted
            // phone below can reopen it.
            using (var phone = new Phone(keepData: true))
            {
                dataFolder = phone.DataFolder;
                // Home: [2] BOOK NOW opens the prospect's registration: [3] title, [4] first, [6] last name, [7] gender,
                // [8] birth date, [9] phone, [10] email, [11] address, [12] consent, [13] class, [14] type, [15] Proceed.
                // Menu: [1] Home, [2] Profile, [3] Prospects, [4] Commission, [5] General Log, [6] Dashboard,
                // [7] App Support, [8] Training Videos, [9] Product Videos, [10] EForms, [11] Paper FNA, [12] Log out.
                var output = phone.Run(SignInAndProceed("adaeze", "Adaeze#1001").Concat(new[]
                {
                    "tap 2", "pick 3 Mr", "type 4 Bola", "type 6 Ade", "pick 7 Male", "date 8 1985-03-02", "type 9 08020000001",
                    "type 10 bola.ade@mail.example", "type 11 9 Broad Street", "tap 12", "pick 13 Motor", "pick 14 Auto Plus", "tap 15",
                    "menu", "tap 2", "menu", "tap 1", "menu", "tap 3", "menu", "tap 4", "menu", "tap 5", "menu", "tap 6",
                    "menu", "tap 7", "menu", "tap 8", "menu", "tap 9", "menu", "tap 10", "menu", "tap 11", "menu", "tap 12",
                }).ToArray());

                // Log out is the twelfth menu entry, which confirms the numbering used by the
                // final tap.
                Assert.Contains("[12] tap: Log out", output);
                // SkipWhile drops the login screens printed before the welcome page. In the
                // expected order, BOOK NOW leads to registration and then the product log, and
                // Dashboard ([6]) lands on Home.
                Assert.Equal(new[]
                {
                    "Welcome Page", "Home", "Prospect Registration", "Product Log", "My Profile", "Home", "My Prospects",
                    "PSS Commission Page", "General Log", "Home", "App Support", "TrainingVideoPage", "ProductVideoPage",
                    "e-Forms Page", "Paper FNA Page", "LoginPage",
                }, Pages(output).SkipWhile(p => p != "Welcome Page").ToArray());
                // The prospect booked from the home page is the agent's, in the list and the general log.
                Assert.Contains(_fixture.State.Data.Prospects, p => p.FirstName == "BOLA" && p.LastName == "ADE" && p.CreatedBy == "AG1001");
                // The row comes from My Prospects and the "Customer No:" line from General Log,
                // both visited through the menu after booking.
                Assert.Contains("row: BOLA ADE", output);
                Assert.Contains("BOLA ADE | Customer No: |", output);
                Assert.IsType<LoginPage>(phone.Top);
                // IsLoggedIn is a static setting, so it is cleared by Log out rather than by
                // disposing the phone.
                Assert.False(AppSettings.IsLoggedIn);
                var agent = Assert.Single(StoredAgents(phone));
                // After log out, the back office no longer holds the agent's code and token as
                // recorded.
                Assert.False(_fixture.State.IsRecorded(agent.AgentCode, agent.AgentAuthToken));
            }

            using var restarted = new Phone(dataFolder);
            restarted.Run("quit");
            // Restarted on the same data folder, the app opens on the login page, so the log out
            // outlasted the restart.
            Assert.IsType<LoginPage>(restarted.Top);
        }

        [Fact]
        public void ProfileShowsTheSignedInAgentsDetails()
        {
            using var phone = new Phone();
            var output = phone.Run(SignInAndProceed("tunde", "Tunde#1002").Concat(new[] { "menu", "tap 2" }).ToArray());

            Assert.IsType<MyProfilePage>(phone.Top);
            // LastScreen searches for "\n== ", so it needs an earlier line before the heading;
            // here the sign-in screens provide it.
            var profile = LastScreen(output);
            // Labels and values print on separate lines, as in "SBU Code: \n10".
            foreach (var shown in new[] { "Client_Male.png", "Tunde Bello", "AG1002", "DSA1002", "08027654321", "tunde.bello@pride.example", "SBU Code: \n10", "Lagos Retail" })
                Assert.Contains(shown, profile);
        }

        [Fact]
        public void ExternalAgentSetsThePasswordOnFirstSignInThenSignsInWithIt()
        {
            using var phone = new Phone();
            // LoginPage [6] opens the external login: [2] agent code, [3] user name, [4] password, [6] Login.
            // FirstTimeLoginPage: [1] agent code, [2] password, [3] confirmation, [4] Login.
            var output = phone.Run(
                "tap 6", "type 2 EX2001", "type 3 kemi", "tap 6", "Ok",
                "type 1 EX2001", "type 2 Kemi#2001", "type 3 Kemi#2002", "tap 4", "Ok",
                "type 3 Kemi#2001", "tap 4", "Ok",
                "type 2 EX2001", "type 3 kemi", "type 4 wrong", "tap 6", "Ok",
                "type 4 Kemi#2001", "tap 6");

            // Sign-in without a stored password opens the first-time page. The mismatched
            // confirmation is refused, and retyping [3] to match sets the password. A wrong
            // password at the external login is then refused, and the right one reaches the
            // welcome page.
            Assert.Contains("Your password has never been set: set it now.", output);
            Assert.Contains("The passwords do not match.", output);
            Assert.Contains("Your password is set: sign in with it.", output);
            Assert.Contains("Invalid agent code, user name or password.", output);
            Assert.IsType<AgentWelcomePage>(phone.Top);
            Assert.Contains("kemi.adebayo@partner.example", LastScreen(output));
            // The refused attempts stored no agent; only the successful external sign-in did.
            Assert.Equal("EX2001", Assert.Single(StoredAgents(phone)).AgentCode);
            Assert.True(AppSettings.IsLoggedIn);
        }

        [Fact]
        public void ForgottenPasswordIsChangedWithTheMailedCode()
        {
            using var phone = new Phone();
            // Opened by route without signing in.
            phone.Navigate("/NavigationPage/ExternalAgentForgotPasswordPage");
            // [1] agent code, [2] Reset Password, [3] code, [4] new password, [5] confirmation, [6] Save Password.
            var output = phone.Run("type 1 EX2002", "tap 2", "Ok");
            // Takes the latest mail to this agent, since the shared fixture may hold earlier ones.
            var mail = _fixture.Mails().Last(m => m.Contains("To: femi.okafor@partner.example"));
            var code = Regex.Match(mail, @"code is (\d+)").Groups[1].Value;

            // Uses 654321 only when the mailed code is 123456, so the first attempt always differs
            // from the real code. The second attempt has the right code but a mismatched
            // confirmation, and the third changes only [5], relying on [3] and [4] being kept.
            output += phone.Run(
                $"type 3 {(code == "123456" ? "654321" : "123456")}", "type 4 Femi#New1", "type 5 Femi#New1", "tap 6", "Ok",
                $"type 3 {code}", "type 5 Femi#Other", "tap 6", "Ok",
                "type 5 Femi#New1", "tap 6", "Ok",
                "type 2 EX2002", "type 3 femi", "type 4 Femi#New1", "tap 6");

            Assert.Contains("A code has been sent to femi.okafor@partner.example.", output);
            Assert.Contains("The code is not valid.", output);
            Assert.Contains("The passwords do not match.", output);
            Assert.Contains("Your password has been changed: sign in with it.", output);
            Assert.IsType<AgentWelcomePage>(phone.Top);
        }

        [Fact]
        public void AppSupportMailsTheFeedbackFromLoginAndFromTheMenu()
        {
            // On the login page [1] opens the feedback form without signing in, and sending it
            // empty is refused first.
            using var phone = new Phone();
            // AgentFeedbackPage: [1] full name, [2] email, [3] phone, [4] agent code, [5] comment, [6] Send.
            var output = phone.Run(
                "tap 1", "tap 6", "Ok",
                "type 1 Ada Guest", "type 2 guest@pride.example", "type 5 I cannot sign in", "tap 6", "Ok", "back");
            output += phone.Run(SignInAndProceed("adaeze", "Adaeze#1001").Concat(new[] { "menu", "tap 7", "type 5 The menu is slow", "tap 6", "Ok" }).ToArray());

            Assert.Contains("Please add a comment.", output);
            // The guest's mail carries the email typed into the form.
            Assert.Contains(_fixture.Mails(), m => m.Contains("To: appsupport@pride.example") && m.Contains("guest@pride.example") && m.Contains("I cannot sign in"));
            // From the menu only the comment is typed, yet the mail carries the agent's name,
            // email, phone and code, so those come from the signed-in agent.
            Assert.Contains(_fixture.Mails(), m => m.Contains("To: appsupport@pride.example") && m.Contains("Adaeze Obi <adaeze.obi@pride.example>, 08031234567")
                && m.Contains("AG1001") && m.Contains("The menu is slow"));
            // Menu feedback is also stored as a complaint at the back office.
            Assert.Contains(_fixture.State.Complaints(), c => c.AgentCode == "AG1001" && c.Comment == "The menu is slow");
        }

        [Fact]
        public void TrainingAndProductVideosOpenAndClose()
        {
            using var phone = new Phone();
            // On a video page [1] is the toolbar's Back.
            var output = phone.Run(SignInAndProceed("adaeze", "Adaeze#1001").Concat(new[] { "menu", "tap 8", "tap 1", "menu", "tap 9", "tap 1" }).ToArray());

            // Each video page prints the address its web view loads.
            Assert.Contains("web: https://training.example/videos", output);
            Assert.Contains("web: https://videos.example/productsads", output);
            // Back from each video returns to Home.
            Assert.Equal(new[] { "Home", "TrainingVideoPage", "Home", "ProductVideoPage", "Home" }, Pages(output).SkipWhile(p => p != "Home").ToArray());
            Assert.IsType<BaseNavigationPage>(phone.Top);

            // Opened without an agent, Back still closes the video.
            phone.Navigate("PrideRel:///BaseMasterDetailPage/MyNavigationPage/TrainingVideoPage");
            // No error is printed even though no agent is signed in.
            Assert.DoesNotContain("error:", phone.Run("tap 1"));
            Assert.IsType<BaseNavigationPage>(phone.Top);
        }

        [Fact]
        public void CommissionOfEachRoleMatchesItsRecordsForTheMonthAndTheYearToDate()
        {
            // Commission page: [1] year, [2] month, [3] MONTHLY COMMISSION, [4] YTD COMMISSION.
            string Open(Phone phone, string userName, string password)
            {
                // Signs in, opens menu [4] and returns the last screen, whose heading names the
                // role's commission page.
                return LastScreen(phone.Run(SignInAndProceed(userName, password).Concat(new[] { "menu", "tap 4" }).ToArray()));
            }

            using (var advisor = new Phone())
            {
                Assert.Contains("== Advisor Commission Page ==", Open(advisor, "tunde", "Tunde#1002"));
                // Asking for the monthly figures before choosing a year and month is refused.
                Assert.Contains("Select a year and a month.", advisor.Run("tap 3", "Ok"));
                var none = advisor.Run("pick 1 2026", "pick 2 February", "tap 3", "Ok");
                Assert.Contains("No commission records for AG1002 in February 2026.", none);
                Assert.DoesNotContain("Budget", LastScreen(none));

                // The year stays 2026 from the previous picks; only the month changes.
                var monthly = LastScreen(advisor.Run("pick 2 January", "tap 3"));
                // 150000 achieved against a budget of 200000 gives the 75 shown.
                foreach (var shown in new[] { "January 2026", "Username\ntunde", "Budget\n200000", "Actual\n150000", "Percentage Achieved\n75", "Total\n18000" })
                    Assert.Contains(shown, monthly);
                // The year to date sums January and March 2026, not December 2025.
                var yearToDate = LastScreen(advisor.Run("tap 4"));
                // 400000 against 400000 gives 100. Compared with January's figures, the other
                // month must add 200000 budget, 250000 actual and 30000 total (48000 − 18000).
                foreach (var shown in new[] { "2026 year to date", "Budget\n400000", "Actual\n400000", "Percentage Achieved\n100", "Total\n48000" })
                    Assert.Contains(shown, yearToDate);
            }

            // Each role uses its own Phone, so every sign-in starts from empty local data.
            using (var pss = new Phone())
            {
                Assert.Contains("== PSS Commission Page ==", Open(pss, "adaeze", "Adaeze#1001"));
                var monthly = LastScreen(pss.Run("pick 1 2026", "pick 2 February", "tap 3"));
                foreach (var shown in new[] { "Motor Inflow\n250000", "Percentage Achieved\n80", "Number of SLG\n5" })
                    Assert.Contains(shown, monthly);
                var yearToDate = LastScreen(pss.Run("tap 4"));
                // Year-to-date motor inflow is 550000 against February's 250000, so other months
                // of 2026 add 300000, while the SLG count stays 5.
                foreach (var shown in new[] { "Motor Inflow\n550000", "Total Commission\n96000", "Percentage Achieved\n82", "DSM code\nDSM-L01", "Number of SLG\n5" })
                    Assert.Contains(shown, yearToDate);
            }

            using (var teamManager = new Phone())
            {
                Assert.Contains("== Team Manager Commission Page ==", Open(teamManager, "ngozi", "Ngozi#1003"));
                var monthly = LastScreen(teamManager.Run("pick 1 2026", "pick 2 January", "tap 3"));
                foreach (var shown in new[] { "Number Of Advisors\n6", "Individual LifeInflow\n400000", "Total\n35000" })
                    Assert.Contains(shown, monthly);
                // Head counts are the latest month's; the other figures are summed.
                var yearToDate = LastScreen(teamManager.Run("tap 4"));
                // The advisor count rises from January's 6 to the latest month's 7. Inflow (400000
                // to 700000) and total (35000 to 75000) are summed.
                foreach (var shown in new[] { "Number Of Advisors\n7", "Individual LifeInflow\n700000", "Total\n75000" })
                    Assert.Contains(shown, yearToDate);
            }
        }
    }
}
