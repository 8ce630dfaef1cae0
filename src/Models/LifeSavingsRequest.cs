namespace PrideRel.Models
{
    public class LifeSavingsRequest
    {
    }
}
