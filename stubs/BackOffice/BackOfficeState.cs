// Stand-in for the insurer's back office (not served here): what it holds in memory — the agents
// read from the data file, the access tokens and encrypted-details handles it has issued (each
// mapped to an agent code), the auth tokens the app has recorded for an agent, the payment
// references marked paid, and the outbox folder that mails are written to.
using System.Security.Cryptography;
using System.Text.Json;

namespace PrideRel.BackOffice
{
    public class AgentRecord
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string AgentCode { get; set; }
        public string FirstName { get; set; }
        public string EmailAddress { get; set; }
        public string Branch { get; set; }
        public string ContactNumber { get; set; }
        public string Location { get; set; }
        public string FullName { get; set; }
        public int Gender { get; set; }
        public bool IsAdvisor { get; set; }
        public bool IsTeamManager { get; set; }
        public string SubAgentCode { get; set; }
        public string TeamManagerCode { get; set; }
        public int SbuCode { get; set; }
        public bool IsExternal { get; set; }
    }

    public partial class BackOfficeData
    {
        public List<AgentRecord> Agents { get; set; } = new List<AgentRecord>();
    }

    public partial class BackOfficeState
    {
        readonly object _gate = new object();
        readonly List<AgentRecord> _agents;
        readonly Dictionary<string, string> _accessTokens = new Dictionary<string, string>();   // token -> agent code
        readonly Dictionary<string, string> _handles = new Dictionary<string, string>();        // handle -> agent code
        readonly HashSet<(string AgentCode, string Token)> _recorded = new HashSet<(string, string)>();
        readonly HashSet<string> _paid = new HashSet<string>();
        int _mails;

        public BackOfficeState(BackOfficeData data, string outbox = null)
        {
            Data = data ?? new BackOfficeData();
            _agents = Data.Agents;
            Outbox = outbox ?? Path.Combine(Path.GetTempPath(), "PrideRelOutbox");
        }

        public static BackOfficeState Load(string dataFile, JsonSerializerOptions options, string outbox = null)
        {
            var data = JsonSerializer.Deserialize<BackOfficeData>(File.ReadAllText(dataFile), options);
            return new BackOfficeState(data, outbox);
        }

        public BackOfficeData Data { get; }

        /// <summary>The folder each mail is written to, one file a mail.</summary>
        public string Outbox { get; }

        /// <summary>Writes a mail to the outbox and gives back its file.</summary>
        public string Mail(string to, string subject, string body)
        {
            Directory.CreateDirectory(Outbox);
            var file = Path.Combine(Outbox, $"{DateTime.UtcNow:yyyyMMdd-HHmmss}-{Interlocked.Increment(ref _mails):D4}.txt");
            File.WriteAllText(file, $"To: {to}\nSubject: {subject}\n\n{body}\n");
            return file;
        }

        /// <summary>Only a test's own call marks a payment reference paid; nothing the app sends does.</summary>
        public void MarkPaid(string reference)
        {
            lock (_gate) _paid.Add(reference);
        }

        public bool IsPaid(string reference)
        {
            lock (_gate) return reference != null && _paid.Contains(reference);
        }

        public AgentRecord FindByUserName(string userName) =>
            _agents.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase));

        public AgentRecord FindByCode(string agentCode) =>
            _agents.FirstOrDefault(a => string.Equals(a.AgentCode, agentCode, StringComparison.Ordinal));

        public string IssueAccessToken(string agentCode) => Issue(_accessTokens, agentCode);

        public string IssueHandle(string agentCode) => Issue(_handles, agentCode);

        public string AgentForHandle(string handle) => Lookup(_handles, handle);

        public string AgentForAccessToken(string token) => Lookup(_accessTokens, token);

        public bool Record(string agentCode, string token)
        {
            lock (_gate)
            {
                if (agentCode == null || token == null || !_accessTokens.TryGetValue(token, out var owner) || owner != agentCode)
                    return false;
                _recorded.Add((agentCode, token));
                return true;
            }
        }

        public bool Forget(string agentCode, string token)
        {
            lock (_gate) return _recorded.Remove((agentCode, token));
        }

        public bool IsRecorded(string agentCode, string token)
        {
            lock (_gate) return _recorded.Contains((agentCode, token));
        }

        string Issue(Dictionary<string, string> map, string agentCode)
        {
            var value = Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).Replace('+', '-').Replace('/', '_');
            lock (_gate) map[value] = agentCode;
            return value;
        }

        string Lookup(Dictionary<string, string> map, string key)
        {
            if (string.IsNullOrEmpty(key)) return null;
            lock (_gate) return map.TryGetValue(key, out var code) ? code : null;
        }
    }
}
