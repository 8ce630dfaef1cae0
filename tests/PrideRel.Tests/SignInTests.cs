/*
 * Drives the app through a console Phone against the shared back-office fixture and checks what a
 * sign-in leaves behind: the page on top, the printed text, the agents in the local repository and
 * the logged-in flag in AppSettings. Each test starts its own Phone, and one test reopens a kept
 * data folder to check that the stored agent survives a restart.
 */
using System.IO;
using System.Linq;
using PrideRel.Core.Utils;
using PrideRel.Services.Contracts;
using PrideRel.ViewModels;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    public class SignInTests : IClassFixture<BackOfficeFixture>
    {

        /// <summary>
        /// Reads the agent rows through the app's own container, so the checks see the same store
        /// the pages wrote to; Result blocks until the repository call completes.
        /// </summary>
        private static Models.Agent[] StoredAgents(Phone phone) =>
            phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.ToArray();

        [Fact]
        public void SignInShowsTheAgentAndKeepsItLocally()
        {
            using var phone = new Phone();
            var output = phone.Run(Phone.SignIn);

            Assert.IsType<AgentWelcomePage>(phone.Top);
            foreach (var shown in new[] { "Adaeze", "adaeze.obi@pride.example", "AG1001", "Lagos Island" })
                Assert.Contains(shown, output);
            // Single fails if the sign-in stored no agent or more than one.
            var agent = Assert.Single(StoredAgents(phone));
            Assert.Equal("AG1001", agent.AgentCode);
            Assert.False(string.IsNullOrEmpty(agent.AgentAuthToken));
            Assert.False(string.IsNullOrEmpty(agent.TokenEncrypt));
            Assert.True(AppSettings.IsLoggedIn);
        }

        [Fact]
        public void RefusedSignInShowsTheBackOfficeMessageAndStoresNothing()
        {
            using var phone = new Phone();
            // Entries 2 and 3 and button 5 are the login page's numbered controls; the second run
            // types nothing into the entries to reach the required-fields message.
            var output = phone.Run("type 2 adaeze", "type 3 wrong", "tap 5");
            Assert.Contains("Invalid user name or password.", output);

            output = phone.Run("type 2", "type 3", "tap 5");
            Assert.Contains("User name and password are required.", output);

            Assert.IsType<LoginPage>(phone.Top);
            Assert.Empty(StoredAgents(phone));
            Assert.False(AppSettings.IsLoggedIn);
        }

        [Fact]
        public void RestartAfterSignInOpensTheWelcomePageForThatAgent()
        {
            string dataFolder;
            // The restart below depends on this folder outliving the first Phone, so it can find
            // the signed-in agent.
            using (var phone = new Phone(keepData: true))
            {
                phone.Run(Phone.SignIn);
                dataFolder = phone.DataFolder;
            }

            using var restarted = new Phone(dataFolder);
            var output = restarted.Run("quit");
            Assert.IsType<AgentWelcomePage>(restarted.Top);
            Assert.Contains("adaeze.obi@pride.example", output);
        }

        [Fact]
        public void ChangingThePictureStoresItOnTheAgentAndShowsIt()
        {
            using var phone = new Phone();
            phone.Run(Phone.SignIn);
            var picture = Path.Combine(phone.DataFolder, "me.jpg");
            File.WriteAllBytes(picture, new byte[] { 1, 2, 3, 4 });

            // Tapping control 1 raises a prompt that the picture's path answers, and the file's
            // four bytes must come back unchanged on the stored agent.
            phone.Run("tap 1", picture);

            Assert.Equal(new byte[] { 1, 2, 3, 4 }, Assert.Single(StoredAgents(phone)).Picture);
            Assert.NotNull(((AgentWelcomePageViewModel)phone.Top.BindingContext).SignaturePicture);
        }
    }
}
