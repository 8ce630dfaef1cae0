namespace PrideRel.Models
{
    public class AutoGoResponse
    {
    }
}
