// Stand-in for the insurer's back office (not served here) for the agent shell's routes: external
// agents' sign-in, first-time password and forgot password (a code mailed to the agent), advisor,
// team-manager and SBU details, app-support feedback (mailed and logged) and commission figures
// summed from the records in the data file for the agent and period asked for.
using System.Globalization;
using System.Security.Cryptography;

namespace PrideRel.BackOffice
{
    public class ExternalAgentRequest
    {
        public string AgentCode { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string GeneratedCode { get; set; }
    }

    public class FeedbackMailRequest
    {
        public string AgentFullName { get; set; }
        public string AgentCode { get; set; }
        public string AgentEmailAddress { get; set; }
        public string AgentPhoneNumber { get; set; }
        public string Comment { get; set; }
    }

    public class ComplaintRequest
    {
        public string AgentCode { get; set; }
        public string Comment { get; set; }
    }

    public class CommissionRequest
    {
        public string AgentCode { get; set; }
        public int Year { get; set; }
        /// <summary>1 to 12; none asks for the year to date.</summary>
        public int? Month { get; set; }
    }

    public class SbuRecord
    {
        public int SbuCode { get; set; }
        public string SbuName { get; set; }
    }

    public class CommissionRecord
    {
        public string AgentCode { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public string DsmCode { get; set; }
        public Dictionary<string, decimal> Figures { get; set; } = new Dictionary<string, decimal>();
    }

    public partial class BackOfficeData
    {
        public string AppSupportEmail { get; set; }
        public List<SbuRecord> Sbus { get; set; } = new List<SbuRecord>();
        public List<CommissionRecord> Commissions { get; set; } = new List<CommissionRecord>();
    }

    public partial class BackOfficeState
    {
        readonly Dictionary<string, string> _resetCodes = new Dictionary<string, string>();   // agent code -> code mailed
        readonly List<ComplaintRequest> _complaints = new List<ComplaintRequest>();

        public string IssueResetCode(string agentCode)
        {
            var code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString(CultureInfo.InvariantCulture);
            lock (_gate) _resetCodes[agentCode] = code;
            return code;
        }

        /// <summary>True once for the code last mailed to the agent.</summary>
        public bool UseResetCode(string agentCode, string code)
        {
            lock (_gate)
                return code != null && _resetCodes.TryGetValue(agentCode, out var mailed) && mailed == code && _resetCodes.Remove(agentCode);
        }

        public void LogComplaint(ComplaintRequest complaint)
        {
            lock (_gate) _complaints.Add(complaint);
        }

        public ComplaintRequest[] Complaints()
        {
            lock (_gate) return _complaints.ToArray();
        }
    }

    public static partial class BackOfficeServer
    {
        // Head counts are the latest month's; every other figure is summed over the period.
        static readonly HashSet<string> Headcounts = new HashSet<string>
        {
            "NumberOfSeniorAdvisors", "NumberOfAdvisors", "ActiveSeniorAdvisors", "InactiveSeniorAdvisors",
            "ActiveAdvisors", "InactiveAdvisors", "NumberSlg",
        };

        static IResult Answer(bool successful, string message) => Results.Json(new { IsSuccessful = successful, Message = message });

        static AgentRecord External(BackOfficeState state, string agentCode)
        {
            var agent = state.FindByCode(agentCode);
            return agent?.IsExternal == true ? agent : null;
        }

        static void MapShellRoutes(WebApplication app)
        {
            app.MapPost("/api/agents/external/signin", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ExternalAgentRequest>(req);
                if (string.IsNullOrEmpty(body.AgentCode) || string.IsNullOrEmpty(body.UserName))
                    return Results.Json(new { IsSuccessful = false, Message = "Agent code and user name are required." }, statusCode: 400);
                var agent = External(state, body.AgentCode);
                if (agent == null || !string.Equals(agent.UserName, body.UserName, StringComparison.OrdinalIgnoreCase))
                    return Results.Json(new { IsSuccessful = false, Message = "Invalid agent code, user name or password." }, statusCode: 401);
                if (agent.Password == null)
                    return Results.Json(new { IsSuccessful = false, IsFirstTimeLogin = true, Message = "Your password has never been set: set it now." });
                if (agent.Password != body.Password)
                    return Results.Json(new { IsSuccessful = false, Message = "Invalid agent code, user name or password." }, statusCode: 401);
                return SignedIn(agent, state);
            });

            app.MapPost("/api/agents/external/firstTimePassword", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ExternalAgentRequest>(req);
                var agent = External(state, body.AgentCode);
                if (agent == null)
                    return Answer(false, "Unknown agent code.");
                if (string.IsNullOrEmpty(body.Password))
                    return Answer(false, "A password is required.");
                if (agent.Password != null)
                    return Answer(false, "The password of this agent has already been set.");
                agent.Password = body.Password;
                return Answer(true, "Your password is set: sign in with it.");
            });

            app.MapPost("/api/agents/external/passwordResetCode", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ExternalAgentRequest>(req);
                var agent = External(state, body.AgentCode);
                if (agent == null)
                    return Answer(false, "Unknown agent code.");
                var code = state.IssueResetCode(agent.AgentCode);
                state.Mail(agent.EmailAddress, "Your password reset code",
                    $"Dear {agent.FullName},\n\nYour password reset code is {code}. Enter it with your new password.");
                return Answer(true, $"A code has been sent to {agent.EmailAddress}.");
            });

            app.MapPost("/api/agents/external/changePassword", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ExternalAgentRequest>(req);
                var agent = External(state, body.AgentCode);
                if (agent == null)
                    return Answer(false, "Unknown agent code.");
                if (string.IsNullOrEmpty(body.Password))
                    return Answer(false, "A password is required.");
                if (!state.UseResetCode(agent.AgentCode, body.GeneratedCode))
                    return Answer(false, "The code is not valid.");
                agent.Password = body.Password;
                return Answer(true, "Your password has been changed: sign in with it.");
            });

            app.MapGet("/api/ixnezosol/GetAdvisorDetails/{agentCode}", (string agentCode, BackOfficeState state) =>
            {
                var agent = state.FindByCode(agentCode);
                return Results.Json(agent?.IsAdvisor == true
                    ? new[] { new { agent.AgentCode, AgentName = agent.FullName, agent.SubAgentCode } }
                    : new object[0]);
            });

            app.MapGet("/api/ixnezosol/GetTeamManagersDetails/{agentCode}", (string agentCode, BackOfficeState state) =>
            {
                var manager = state.FindByCode(state.FindByCode(agentCode)?.TeamManagerCode);
                return Results.Json(manager != null
                    ? new[] { new { manager.AgentCode, AgentName = manager.FullName, manager.SubAgentCode } }
                    : new object[0]);
            });

            app.MapGet("/api/ixnezosol/getSBUDetails", (BackOfficeState state) => Results.Json(state.Data.Sbus));

            app.MapPost("/api/ixnezosol/FeedbackMail", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<FeedbackMailRequest>(req);
                if (string.IsNullOrWhiteSpace(body.Comment))
                    return Results.Json(false);
                state.Mail(state.Data.AppSupportEmail, $"App support: {body.AgentFullName} ({body.AgentCode})",
                    $"From: {body.AgentFullName} <{body.AgentEmailAddress}>, {body.AgentPhoneNumber}\nAgent code: {body.AgentCode}\n\n{body.Comment}");
                return Results.Json(true);
            });

            app.MapPost("/api/ixnezosol/logAgentComplaint", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ComplaintRequest>(req);
                if (string.IsNullOrWhiteSpace(body.Comment))
                    return Results.Json(false);
                state.LogComplaint(body);
                return Results.Json(true);
            });

            foreach (var route in new[] { "AdvisorCommission", "PssCommission", "TeamManagerCommission" })
                app.MapPost("/api/ixnezosol/" + route, async (HttpRequest req, BackOfficeState state) => Commission(await Read<CommissionRequest>(req), state));
        }

        static IResult Commission(CommissionRequest request, BackOfficeState state)
        {
            var period = request.Month is int month && month >= 1 && month <= 12
                ? $"{CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month)} {request.Year}"
                : $"{request.Year} year to date";
            var agent = state.FindByCode(request.AgentCode);
            var records = state.Data.Commissions
                .Where(c => c.AgentCode == request.AgentCode && c.Year == request.Year && (request.Month == null || c.Month == request.Month))
                .OrderBy(c => c.Month).ToList();
            if (agent == null || records.Count == 0)
                return Results.Json(new { IsSuccessful = false, Message = $"No commission records for {request.AgentCode} in {period}." });

            var answer = new Dictionary<string, object>();
            foreach (var name in records.SelectMany(r => r.Figures.Keys).Distinct())
                answer[name] = Headcounts.Contains(name)
                    ? records.Last().Figures.GetValueOrDefault(name)
                    : records.Sum(r => r.Figures.GetValueOrDefault(name));
            var budget = records.Sum(r => r.Figures.GetValueOrDefault("Budget"));
            if (budget != 0)
                answer["PercentageAchieved"] = Math.Round(records.Sum(r => r.Figures.GetValueOrDefault("Actual")) * 100 / budget, 2);
            answer["Username"] = agent.UserName;
            answer["DsmCode"] = records.Last().DsmCode;
            answer["IsSuccessful"] = true;
            answer["Message"] = period;
            return Results.Json(answer);
        }
    }
}
