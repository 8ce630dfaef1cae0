namespace PrideRel.Models
{
    public class TravelCostRequestModel
    {
    }
}
