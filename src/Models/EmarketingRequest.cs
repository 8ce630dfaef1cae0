/*
 * Carries the customer name and email, the policy type and the agent name, all strings.
 */
namespace PrideRel.Models
{
    public class EmarketingRequest
    {
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PolicyType { get; set; }
        public string AgentName { get; set; }
    }
}
