/*
 * Holds a payment frequency, annual premium and policy duration for a benefit query.
 */
namespace PrideRel.Models
{
    public class getMaxBenefitRequest
    {
        public string PaymentFrequency { get; set; }
        public decimal AnnualPremium { get; set; }
        public int PolicyDuration { get; set; }
    }
}
