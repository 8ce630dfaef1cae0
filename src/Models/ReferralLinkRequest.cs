/*
 * Carries a customer's name and email, with the agent's name and a referral link.
 */
namespace PrideRel.Models
{
    public class ReferralLinkRequest
    {
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string AgentName { get; set; }
        public string ReferralLink { get; set; }
    }
}
