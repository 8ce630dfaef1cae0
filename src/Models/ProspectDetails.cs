namespace PrideRel.Models
{
    public class ProspectDetails
    {
    }
}
