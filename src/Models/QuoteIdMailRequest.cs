namespace PrideRel.Models
{
    public class QuoteIdMailRequest
    {
    }
}
