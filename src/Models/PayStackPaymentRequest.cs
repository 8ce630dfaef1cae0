/*
 * Pairs an email with an amount, with the amount held as a string.
 */
namespace PrideRel.Models
{
    public class PayStackPaymentRequest
    {
        public string Email { get; set; }
        public string Amount { get; set; }
    }
}
