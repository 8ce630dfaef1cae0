namespace PrideRel.Models
{
    public class getMaxBenefitResponse
    {
    }
}
