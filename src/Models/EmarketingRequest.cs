namespace PrideRel.Models
{
    public class EmarketingRequest
    {
    }
}
