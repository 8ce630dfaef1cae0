/*
 * Carries the inputs for a projection sheet: customer, frequency, contribution, premium, cover,
 * duration, and a minimum and maximum benefit. Nothing here checks that the minimum stays below
 * the maximum.
 */
namespace PrideRel.Models
{
    public class EPPprojectionsheetRequest
    {
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Contribution { get; set; }
        public decimal AnnualPremium { get; set; }
        public decimal LifeCover { get; set; }
        public int PolicyDuration { get; set; }
        public decimal MinimumBenefit { get; set; }
        public decimal MaximumBenefit { get; set; }
    }
}
