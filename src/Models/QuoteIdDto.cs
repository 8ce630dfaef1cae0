namespace PrideRel.Models
{
    public class QuoteIdDto
    {
    }
}
