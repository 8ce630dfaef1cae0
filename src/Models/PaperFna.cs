namespace PrideRel.Models
{
    public class PaperFna
    {
    }
}
