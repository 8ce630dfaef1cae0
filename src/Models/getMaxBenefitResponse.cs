/*
 * Reports success and a message, with a minimum and a maximum benefit.
 */
namespace PrideRel.Models
{
    public class getMaxBenefitResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public decimal MinimumBenefit { get; set; }
        public decimal MaximumBenefit { get; set; }
    }
}
