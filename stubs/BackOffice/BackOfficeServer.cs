// Stand-in for the insurer's back office (not served here): starts the local web server and maps
// the agent sign-in, token and agent-auth routes; every answer is computed from the request and
// the in-memory state (BackOfficeState).
using System.Text.Json;

namespace PrideRel.BackOffice
{
    public class SignInRequest { public string UserName { get; set; } public string Password { get; set; } }
    public class EncryptedDetailsRequest { public string encryptedDetails { get; set; } }
    public class AgentCredentialsRequest { public string AgentCode { get; set; } public string Password { get; set; } }
    public class AgentAuthRequest { public string AgentCode { get; set; } public string AuthToken { get; set; } }

    public static partial class BackOfficeServer
    {
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, PropertyNameCaseInsensitive = true };

        public static WebApplication Start(string url, string dataFile, string outbox = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o =>
            {
                o.SerializerOptions.PropertyNamingPolicy = null;
                o.SerializerOptions.PropertyNameCaseInsensitive = true;
            });
            builder.Services.AddSingleton(BackOfficeState.Load(dataFile, Json, outbox ?? Environment.GetEnvironmentVariable("PRIDEREL_OUTBOX") ?? Path.Combine(AppContext.BaseDirectory, "outbox")));

            var app = builder.Build();
            app.Use(async (ctx, next) =>
            {
                await next();
                Console.WriteLine($"back office: {ctx.Request.Method} {ctx.Request.Path} -> {ctx.Response.StatusCode}");
            });
            MapAgentRoutes(app);
            MapErrandRoutes(app);
            MapFormsRoutes(app);
            MapShellRoutes(app);
            MapTravelRoutes(app);
            MapLifeRoutes(app);
            MapMotorRoutes(app);
            MapProspectRoutes(app);
            MapReferenceRoutes(app);
            app.Start();
            return app;
        }

        public static async Task Main(string[] args)
        {
            var url = Environment.GetEnvironmentVariable("PRIDEREL_BACKOFFICE") ?? "http://127.0.0.1:5080";
            var data = Environment.GetEnvironmentVariable("PRIDEREL_BACKOFFICE_DATA") ?? Path.Combine(AppContext.BaseDirectory, "backoffice-data.json");
            var app = Start(url, data);
            Console.WriteLine($"back office listening on {url} (data: {data})");
            await app.WaitForShutdownAsync();
        }

        /// <summary>The answer to a successful sign-in: the agent's details with a new access token and handle.</summary>
        internal static IResult SignedIn(AgentRecord agent, BackOfficeState state) => Results.Json(new
        {
            IsSuccessful = true,
            Message = "Signed in.",
            Agent = new
            {
                agent.AgentCode, agent.FirstName, agent.EmailAddress, agent.Branch, agent.ContactNumber, agent.Location,
                AgentAuthToken = state.IssueAccessToken(agent.AgentCode),
                TokenEncrypt = state.IssueHandle(agent.AgentCode),
                agent.FullName, agent.Gender, agent.IsAdvisor, agent.IsTeamManager, agent.SbuCode,
            },
        });

        static void MapAgentRoutes(WebApplication app)
        {
            app.MapPost("/api/agents/signin", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<SignInRequest>(req);
                if (string.IsNullOrEmpty(body.UserName) || string.IsNullOrEmpty(body.Password))
                    return Results.Json(new { IsSuccessful = false, Message = "User name and password are required.", Agent = (object)null }, statusCode: 400);
                var agent = state.FindByUserName(body.UserName);
                if (agent == null || agent.Password != body.Password)
                    return Results.Json(new { IsSuccessful = false, Message = "Invalid user name or password.", Agent = (object)null }, statusCode: 401);
                return SignedIn(agent, state);
            });

            app.MapPost("/api/token/generate", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<EncryptedDetailsRequest>(req);
                var code = state.AgentForHandle(body.encryptedDetails);
                return code == null
                    ? Results.Json(new { AccessToken = (string)null }, statusCode: 401)
                    : Results.Json(new { AccessToken = state.IssueAccessToken(code) });
            });

            app.MapPost("/api/token/register", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<AgentCredentialsRequest>(req);
                var agent = state.FindByCode(body.AgentCode);
                if (agent == null || string.IsNullOrEmpty(body.Password) || agent.Password != body.Password)
                    return Results.Json(new { }, statusCode: 401);
                return Results.Json(new { encryptedDetails = state.IssueHandle(agent.AgentCode) });
            });

            app.MapPost("/api/agentauth/insert", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<AgentAuthRequest>(req);
                return Results.Json(state.Record(body.AgentCode, body.AuthToken));
            });

            app.MapPost("/api/agentauth/delete", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<AgentAuthRequest>(req);
                return Results.Json(state.Forget(body.AgentCode, body.AuthToken));
            });

            app.MapPost("/api/agentauth/validate", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<AgentAuthRequest>(req);
                var valid = state.IsRecorded(body.AgentCode, body.AuthToken);
                return Results.Json(new { IsValid = valid, Message = valid ? "Token is valid." : "Token is not recorded for this agent." });
            });
        }

        // Reads a JSON body; an empty or malformed body reads as an empty request.
        internal static async Task<T> Read<T>(HttpRequest req) where T : new()
        {
            try { return await JsonSerializer.DeserializeAsync<T>(req.Body, Json) ?? new T(); }
            catch (JsonException) { return new T(); }
        }
    }
}
