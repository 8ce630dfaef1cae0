/*
 * Carries agent and customer numbers with the frequency, contribution and duration for a savings
 * request.
 */
namespace PrideRel.Models
{
    public class LifeSavingsRequest
    {
        public string AgentCode { get; set; }
        public string CustomerNumber { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Contribution { get; set; }
        public int PolicyDuration { get; set; }
    }
}
