/*
 * Holds the customer, email address, policy name and quote identifier for a quote mail.
 */
namespace PrideRel.Models
{
    public class QuoteIdMailRequest
    {
        public string CustomerName { get; set; }
        public string CustomerNumber { get; set; }
        public string EmailAddress { get; set; }
        public string PolicyName { get; set; }
        public string QuoteId { get; set; }
    }
}
