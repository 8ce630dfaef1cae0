namespace PrideRel.Models
{
    public class PrideRelProcessEfficiency
    {
    }
}
