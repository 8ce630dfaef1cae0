/*
 * Carries an age band, sum assured, frequency, premiums and duration. Nothing here checks MinAge
 * against MaxAge.
 */
namespace PrideRel.Models
{
    public class InstantPlanQuoteReq
    {
        public int MinAge { get; set; }
        public int MaxAge { get; set; }
        public decimal SumAssured { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Premium { get; set; }
        public decimal AnnualPremium { get; set; }
        public int PolicyDuration { get; set; }
    }
}
