namespace PrideRel.Models
{
    public class VerifyPayStackPaymentResponse
    {
        public string Message { get; set; }
    }
}
