namespace PrideRel.Models
{
    public class TravelVariants
    {
    }
}
