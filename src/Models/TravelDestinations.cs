namespace PrideRel.Models
{
    public class TravelDestinations
    {
    }
}
