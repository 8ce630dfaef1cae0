using System;
using System.IO;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using Prism.Ioc;
using Xunit;
using Xunit.Abstractions;

namespace PrideRel.Tests
{
    public class FormsTests : IClassFixture<BackOfficeFixture>
    {
        private static readonly string[] SignIn = { "type 2 adaeze", "type 3 Adaeze#1001", "tap 5" };
        private readonly BackOfficeFixture _fixture;
        private readonly ITestOutputHelper _log;

        public FormsTests(BackOfficeFixture fixture, ITestOutputHelper log)
        {
            _fixture = fixture;
            _log = log;
        }

        /// <summary>Signs in and keeps a prospect locally; gives the query naming both.</summary>
        private static string SignInWithProspect(Phone phone, out Prospect prospect)
        {
            phone.Run(SignIn);
            var agent = phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single();
            prospect = new Prospect { Id = Guid.NewGuid(), FullName = "Chidi Okafor", Email = "chidi.okafor@mail.example", Gender = 1 };
            phone.App.Container.Resolve<IProspectRepository>().SaveProspectClientAsync(prospect).Wait();
            return $"ProspectId={prospect.Id}&AgentId={agent.Id}";
        }

        [Fact]
        public void Explore()
        {
            using var phone = new Phone();
            var ids = SignInWithProspect(phone, out _);
            foreach (var page in new[] { "AgentReferralLink?" + ids, "EFormsPageNew", "EmarketingPage?" + ids, "PaperFnaPage" })
            {
                var result = phone.Navigate("/NavigationPage/" + page);
                _log.WriteLine(page + " " + result.Success + " " + result.Exception);
                _log.WriteLine(phone.Run("show"));
            }
        }
    }
}
