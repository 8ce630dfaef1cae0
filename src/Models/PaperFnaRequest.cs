namespace PrideRel.Models
{
    public class PaperFnaRequest
    {
    }
}
