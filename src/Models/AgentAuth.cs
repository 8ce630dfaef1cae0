/*
 * Pairs an agent code with an authentication token, both plain strings.
 */
namespace PrideRel.Models
{
    public class AgentAuth
    {
        public string AgentCode { get; set; }
        public string AuthToken { get; set; }
    }
}
