/*
 * Reports whether a quote payment succeeded, with a message, the policy identifier and the amount
 * paid as text.
 */
namespace PrideRel.Models
{
    public class QuotePaymentResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string PolicyId { get; set; }
        public string AmountPaid { get; set; }
    }
}
