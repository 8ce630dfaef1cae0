/*
 * Bundles a quote identifier with an agent code, the amount as text, the customer's surname, other
 * names, email and phone, the policy type and a boolean flag.
 */
namespace PrideRel.Models
{
    public class QuoteIdDto
    {
        public string AgentCode { get; set; }
        public string Amount { get; set; }
        public bool IsMyIXNEZOSol { get; set; }
        public string Email { get; set; }
        public string Surname { get; set; }
        public string OtherNames { get; set; }
        public string Phone { get; set; }
        public string PolicyType { get; set; }
        public string QuoteId { get; set; }
    }
}
