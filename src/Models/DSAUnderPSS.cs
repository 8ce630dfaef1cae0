namespace PrideRel.Models
{
    public class DSAUnderPSS
    {
    }
}
