/*
 * Gives a payment check's status and message, with the reference and the amount as text.
 */
namespace PrideRel.Models
{
    public class VerifyPayStackPaymentResponse
    {
        public string Message { get; set; }
        public bool Status { get; set; }
        public string Reference { get; set; }
        public string Amount { get; set; }
    }
}
