namespace PrideRel.Models
{
    public class getMaxBenefitRequest
    {
    }
}
