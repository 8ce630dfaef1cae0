/*
 * Runs the app in a fresh data folder against a local HttpListener that stands in for the back
 * office, reached through the PRIDEREL_BACKOFFICE environment variable. The listener records each
 * request and accepts only the renewed token. This lets the test check three things: a 401 leads
 * to one renewal, the renewed token is saved on the agent and the call is retried once; the
 * prospect lookup copes with an error status; and a registration that reaches no server does not
 * report success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Contracts;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    public class LogicalTests
    {
        [Fact]
        public void A401RenewsTheTokenSavesItOnTheAgentAndRetriesOnce()
        {
            using var phone = new Phone();
            PrideRel.Platform.ConsolePlatform.RunUntilIdle();
            var agents = phone.App.Container.Resolve<IAgentRepository>();
            // The listener looks for the TokenEncrypt value in the renewal body, so it must match
            // the "handle" checked there; Wait makes sure the agent is stored before the call
            // under test reads it.
            agents.SaveAsync(new Agent { AgentCode = "AG1001", AgentAuthToken = "old", TokenEncrypt = "handle" }).Wait();

            // A back office that knows only the renewed token and renews it for "handle".
            var address = BackOfficeFixture.FreeAddress() + "/";
            var seen = new List<string>();
            using var server = new HttpListener();
            server.Prefixes.Add(address);
            server.Start();
            Task.Run(() =>
            {
                while (server.IsListening)
                {
                    var context = server.GetContext();
                    var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    seen.Add($"{context.Request.Url.AbsolutePath} {context.Request.Headers["Authorization"]} {body}");
                    // A token request succeeds only if its body quotes the handle, and any other
                    // request succeeds only with the renewed bearer. Everything else leaves answer
                    // null, which becomes a 401 with an empty body.
                    var answer = context.Request.Url.AbsolutePath == "/api/token/generate" && body.Contains("\"handle\"") ? "{\"AccessToken\":\"renewed\"}"
                        : context.Request.Headers["Authorization"] == "Bearer renewed" ? "{}" : null;
                    // The prospect-details path answers 404 whatever the token, so the later
                    // GetProspect check gets an error status with no body.
                    context.Response.StatusCode = context.Request.Url.AbsolutePath.EndsWith("/getProspectDetails") ? 404 : answer == null ? 401 : 200;
                    using (var writer = new StreamWriter(context.Response.OutputStream))
                        writer.Write(answer ?? "");
                }
            });
            Environment.SetEnvironmentVariable("PRIDEREL_BACKOFFICE", address.TrimEnd('/'));
            try
            {
                var logical = phone.App.Container.Resolve<Logical>();
                var response = Task.Run(() => logical.CustomerOnboardingResponseAsync(new CustomerOnboardingRequest())).Result;

                Assert.NotNull(response);
                // Three requests means the refused first call, the renewal and one retry; a second
                // refusal-and-renew cycle would push the count above three.
                Assert.Equal(3, seen.Count);
                Assert.StartsWith("/api/dorvano/customerOnboarding Bearer YOUR_BEARER_TOKEN", seen[0]);
                Assert.StartsWith("/api/token/generate", seen[1]);
                Assert.StartsWith("/api/dorvano/customerOnboarding Bearer renewed", seen[2]);
                Assert.Equal("renewed", Assert.Single(agents.GetAgents().Result).AgentAuthToken);

                // An error status with no body gives the empty prospect, not null.
                Assert.NotNull(Task.Run(() => logical.GetProspect(new CheckExistingProspectModel())).Result);
                // A registration that never reaches the back office is not reported as a success.
                Environment.SetEnvironmentVariable("PRIDEREL_BACKOFFICE", BackOfficeFixture.FreeAddress());
                // Nothing listens on the fresh address from FreeAddress, so this request cannot
                // get a reply from the back office.
                Assert.False(Task.Run(() => logical.BearerTokenRegister(new RegisterToken())).Result.IsSuccessStatusCode);
            }
            finally
            {
                // The variable belongs to the whole process, so it is cleared here even when an
                // assertion fails, keeping the override out of later tests.
                Environment.SetEnvironmentVariable("PRIDEREL_BACKOFFICE", null);
            }
        }
    }
}
