// Stand-in for the insurer's back office (not served here): what it holds in memory — the agents
// read from the data file, the access tokens and encrypted-details handles it has issued (each
// mapped to an agent code) and the auth tokens the app has recorded for an agent.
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
    }

    public class BackOfficeData
    {
        public List<AgentRecord> Agents { get; set; } = new List<AgentRecord>();
    }

    public class BackOfficeState
    {
        readonly object _gate = new object();
        readonly List<AgentRecord> _agents;
        readonly Dictionary<string, string> _accessTokens = new Dictionary<string, string>();   // token -> agent code
        readonly Dictionary<string, string> _handles = new Dictionary<string, string>();        // handle -> agent code
        readonly HashSet<(string AgentCode, string Token)> _recorded = new HashSet<(string, string)>();

        public BackOfficeState(BackOfficeData data)
        {
            _agents = data?.Agents ?? new List<AgentRecord>();
        }

        public static BackOfficeState Load(string dataFile, JsonSerializerOptions options)
        {
            var data = JsonSerializer.Deserialize<BackOfficeData>(File.ReadAllText(dataFile), options);
            return new BackOfficeState(data);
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
