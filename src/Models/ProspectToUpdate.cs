namespace PrideRel.Models
{
    public class ProspectToUpdate
    {
    }
}
