/*
 * Carries the reference of a Paystack payment to verify.
 */
namespace PrideRel.Models
{
    public class VerifyPayStackPaymentRequest
    {
        public string Reference { get; set; }
    }
}
