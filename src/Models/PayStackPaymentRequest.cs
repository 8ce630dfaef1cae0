namespace PrideRel.Models
{
    public class PayStackPaymentRequest
    {
    }
}
