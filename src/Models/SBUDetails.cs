namespace PrideRel.Models
{
    public class SBUDetails
    {
    }
}
