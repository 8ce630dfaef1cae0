/*
 * Records a payment's reference and amount with the agent, customer, policy type and quote it
 * belongs to.
 */
namespace PrideRel.Models
{
    public class PaymentDetails
    {
        public string Reference { get; set; }
        public string Amount { get; set; }
        public string AgentCode { get; set; }
        public string CustomerNumber { get; set; }
        public string PolicyType { get; set; }
        public string QuoteId { get; set; }
    }
}
