namespace PrideRel.Models
{
    public class TravelCostResponse
    {
    }
}
