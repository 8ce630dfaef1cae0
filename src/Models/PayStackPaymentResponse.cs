/*
 * Returns a status flag, a message, an authorization URL and a reference for a payment.
 */
namespace PrideRel.Models
{
    public class PayStackPaymentResponse
    {
        public string Message { get; set; }
        public bool Status { get; set; }
        public string AuthorizationUrl { get; set; }
        public string Reference { get; set; }
    }
}
