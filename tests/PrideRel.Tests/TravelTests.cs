using System;
using System.IO;
using System.Linq;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;
using Xunit.Abstractions;

namespace PrideRel.Tests
{
    public class TravelTests : IClassFixture<BackOfficeFixture>
    {
        private static readonly string[] SignIn = { "type 2 adaeze", "type 3 Adaeze#1001", "tap 5" };
        private readonly BackOfficeFixture _fixture;
        private readonly ITestOutputHelper _out;

        public TravelTests(BackOfficeFixture fixture, ITestOutputHelper output) { _fixture = fixture; _out = output; }

        private static (Prospect Prospect, ProductPlan Plan, Agent Agent) Seed(Phone phone)
        {
            var connection = phone.App.Container.Resolve<IRepositoryManager>().Connection;
            var prospect = new Prospect
            {
                Id = Guid.NewGuid(), FirstName = "CHIDI", LastName = "OKAFOR", MiddleName = "EMEKA", Gender = 1,
                Birthdate = new DateTime(1985, 6, 1), Age = 40, Email = "chidi.okafor@mail.example",
                MobileNumber = "08030001111", Address = "12 ADEOLA ODEKU, VI", Nationality = "Nigeria"
            };
            var plan = new ProductPlan { Id = Guid.NewGuid(), PlanCategory = "General Travel", IsNotPolicyId = true };
            connection.InsertAsync(prospect).Wait();
            connection.InsertAsync(plan).Wait();
            var agent = phone.App.Container.Resolve<IAgentRepository>().GetAgents().Result.Single();
            return (prospect, plan, agent);
        }

        [Fact]
        public void Explore()
        {
            using var phone = new Phone();
            phone.Run(SignIn);
            var (prospect, plan, agent) = Seed(phone);
            var r = phone.Navigate($"/NavigationPage/TravelQuotePage?ProspectId={prospect.Id}&AgentId={agent.Id}&ProductPlanId={plan.Id}");
            _out.WriteLine(r.Success + " " + r.Exception);
            var start = DateTime.Today.AddDays(10).ToString("yyyy-MM-dd");
            _out.WriteLine(phone.Run("show", "pick 1 United Kingdom", $"date 3 {start}", "type 2 14", "pick 5 Economy", "tap 6", "type 7 1", "tap 11", "Proceed"));
            var passport = Path.Combine(phone.DataFolder, "passport.jpg");
            File.WriteAllBytes(passport, new byte[] { 7, 7, 7 });
            _out.WriteLine(phone.Run("tap 1"));
        }
    }
}
