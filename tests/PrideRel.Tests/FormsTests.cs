/*
 * Exercises the pages that mail links and forms to prospects, against one back office shared by
 * the class, whose outbox files the tests read back. Most tests sign in, store a prospect locally
 * and open a page with the prospect and agent ids in the query, then pick, type and tap through
 * it. Checks cover the output text, the single mail each address receives, stored records, and the
 * refusals when a choice or field is missing.
 */
using System;
using System.IO;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.ViewModels;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    public class FormsTests : IClassFixture<BackOfficeFixture>
    {
        private readonly BackOfficeFixture _fixture;

        public FormsTests(BackOfficeFixture fixture) => _fixture = fixture;

        /// <summary>Signs in and keeps a prospect locally; gives the query naming the prospect and the agent.</summary>
        private static string SignInWithProspect(Phone phone, string email, out Prospect prospect)
        {
            phone.Run(Phone.SignIn);
            // Single asserts that the signed-in phone holds exactly one agent; its id goes into
            // the query beside the prospect's.
            var agent = phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single();
            prospect = new Prospect { Id = Guid.NewGuid(), FirstName = "Chidi", LastName = "Okafor", Email = email, Gender = 1 };
            // Saved before navigating, so the page can find the prospect by the id in the query.
            phone.App.Container.Resolve<IProspectRepository>().SaveProspectClientAsync(prospect).Wait();
            return $"ProspectId={prospect.Id}&AgentId={agent.Id}";
        }

        private string[] MailsTo(string email) => _fixture.Mails().Where(m => m.StartsWith($"To: {email}\n")).ToArray();

        // AgentReferralLink: [1] branch, [2] link, [3] Send Link.
        [Fact]
        public void ReferralLinkForABranchIsShownAndMailedToTheProspect()
        {
            using var phone = new Phone();
            var ids = SignInWithProspect(phone, "chidi.referral@mail.example", out _);
            Assert.True(phone.Navigate("/NavigationPage/AgentReferralLink?" + ids).Success);

            phone.Run("pick 1 Ikeja");
            var link = ((AgentReferralLinkViewModel)phone.Top.BindingContext).UrlLink;
            // Picking a branch alone builds the link, which must extend the base address with a
            // non-empty ref value.
            Assert.StartsWith("https://buy.pride.example/referral?ref=", link);
            Assert.NotEqual("https://buy.pride.example/referral?ref=", link);

            // The link names the branch: another branch gives another link.
            phone.Run("pick 1 Lagos Island");
            Assert.NotEqual(link, ((AgentReferralLinkViewModel)phone.Top.BindingContext).UrlLink);
            // Picking Ikeja again gives a link for it, read afresh so the mail check below
            // compares against the current one.
            phone.Run("pick 1 Ikeja");
            link = ((AgentReferralLinkViewModel)phone.Top.BindingContext).UrlLink;

            var output = phone.Run("tap 3", "Ok");
            Assert.Contains("sent to chidi.referral@mail.example", output);
            // One mail reached the prospect, since each test uses its own address.
            var mail = Assert.Single(MailsTo("chidi.referral@mail.example"));
            Assert.Contains(link, mail);
            Assert.Contains("Chidi Okafor", mail);
        }

        // EFormsPageNew: [1] first name, [2] last name, [3] email, [4] form, [5] Send.
        [Fact]
        public void EFormLinkIsBuiltForTheFormAndMailedOnlyToAWellFormedAddress()
        {
            using var phone = new Phone();
            phone.Run(Phone.SignIn);
            Assert.True(phone.Navigate("/NavigationPage/EFormsPageNew").Success);

            // Picking the form alone shows its link in the output.
            var output = phone.Run("pick 4 Claim Form");
            Assert.Contains("https://eforms.pride.example/forms/claim", output);

            // A domain without a dot is refused and nothing is mailed.
            output = phone.Run("type 1 Ngozi", "type 2 Eze", "type 3 ngozi.eform@mail", "tap 5", "Ok");
            Assert.Contains("Please enter a valid email address.", output);
            Assert.Empty(MailsTo("ngozi.eform@mail"));

            // Only the email is retyped; the names typed before are still in their fields and
            // appear in the mail.
            output = phone.Run("type 3 ngozi.eform@mail.example", "tap 5", "Ok");
            Assert.Contains("sent to ngozi.eform@mail.example", output);
            var mail = Assert.Single(MailsTo("ngozi.eform@mail.example"));
            Assert.Contains("https://eforms.pride.example/forms/claim", mail);
            Assert.Contains("Ngozi Eze", mail);
        }

        // EmarketingPage: [1] number sent, [2] product type, [3] SEND, then the log rows.
        [Fact]
        public void EMarketingMailIsSentAndLoggedForTheProspect()
        {
            using var phone = new Phone();
            var ids = SignInWithProspect(phone, "chidi.emarketing@mail.example", out var prospect);
            Assert.True(phone.Navigate("/NavigationPage/EmarketingPage?" + ids).Success);

            var output = phone.Run("pick 2 Edu Plan", "tap 3", "Ok");

            Assert.Contains("sent to chidi.emarketing@mail.example", output);
            Assert.Contains("Edu Plan", Assert.Single(MailsTo("chidi.emarketing@mail.example")));
            // Sending also logs one status row for the prospect, naming the product.
            var row = Assert.Single(phone.App.Container.Resolve<IEmarketingStatusRepository>().GetByProspectId(prospect.Id).Result);
            Assert.Equal("Edu Plan", row.Product);
            // The page then shows a sent count of 1 and its log rows.
            Assert.Contains("[1] : 1", output);
            Assert.Contains("row: ", output);
        }

        [Fact]
        public void MailsThatLackTheirChoiceAreRefused()
        {
            using var phone = new Phone();
            var ids = SignInWithProspect(phone, "chidi.refused@mail.example", out var prospect);

            Assert.True(phone.Navigate("/NavigationPage/AgentReferralLink?" + ids).Success);
            // Send Link with no branch picked is refused.
            Assert.Contains("Please select a branch", phone.Run("tap 3", "Ok"));

            Assert.True(phone.Navigate("/NavigationPage/EmarketingPage?" + ids).Success);
            Assert.Contains("Please select a product type.", phone.Run("tap 3", "Ok"));
            // The refusal logs no status row.
            Assert.Empty(phone.App.Container.Resolve<IEmarketingStatusRepository>().GetByProspectId(prospect.Id).Result);

            Assert.True(phone.Navigate("/NavigationPage/EFormsPageNew").Success);
            // Every field is filled but no form is picked.
            Assert.Contains("Please select a form", phone.Run("type 1 Chidi", "type 2 Okafor", "type 3 chidi.refused@mail.example", "tap 5", "Ok"));

            // None of the three refusals sent a mail.
            Assert.Empty(MailsTo("chidi.refused@mail.example"));
        }

        // PaperFnaPage: [1] first name, [2] last name, [3] date, [4] email, [5] picture, [6] Save.
        [Fact]
        public void PaperFnaWithItsPictureIsStoredAndMailedButNotWithoutAnEmail()
        {
            using var phone = new Phone();
            phone.Run(Phone.SignIn);
            Assert.True(phone.Navigate("/NavigationPage/PaperFnaPage").Success);
            var picture = Path.Combine(phone.DataFolder, "fna.jpg");
            File.WriteAllBytes(picture, new byte[] { 9, 8, 7 });

            // The email field is skipped, so saving is refused and nothing with that first name is
            // stored.
            var output = phone.Run("type 1 Bola", "type 2 Ade", "tap 5", picture, "tap 6", "Ok");
            Assert.Contains("Please fill in every field", output);
            Assert.DoesNotContain(_fixture.State.PaperFnas, f => f.FirstName == "Bola");

            // With the email typed, the earlier fields and picture are kept, so this save stores
            // them and mails the prospect.
            output = phone.Run("type 4 bola.ade@mail.example", "tap 6", "Ok");
            Assert.Contains("saved and mailed to bola.ade@mail.example", output);
            var stored = Assert.Single(_fixture.State.PaperFnas, f => f.EmailAddress == "bola.ade@mail.example");
            // The stored image holds the bytes of the picked file.
            Assert.Equal(new byte[] { 9, 8, 7 }, stored.PaperFnaImage);
            Assert.Equal("AG1001", stored.AgentCode);
            Assert.Contains("Bola Ade", Assert.Single(MailsTo("bola.ade@mail.example")));
        }
    }
}
