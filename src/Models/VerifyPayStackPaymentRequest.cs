namespace PrideRel.Models
{
    public class VerifyPayStackPaymentRequest
    {
    }
}
