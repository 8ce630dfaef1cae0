namespace PrideRel.Models
{
    public class QuotePaymentResponse
    {
    }
}
