namespace PrideRel.Models
{
    public class EformRequest
    {
    }
}
