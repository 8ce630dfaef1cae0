/*
 * Holds an advisor's code, name, sub-agent code and email, all as strings.
 */
namespace PrideRel.Models
{
    public class AdvisorDetailsDto
    {
        public string AgentCode { get; set; }
        public string AgentName { get; set; }
        public string SubAgentCode { get; set; }
        public string Email { get; set; }
    }
}
