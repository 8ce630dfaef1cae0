namespace PrideRel.Models
{
    public class LifeSavingsResponse
    {
    }
}
