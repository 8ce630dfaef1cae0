namespace PrideRel.Models
{
    public class PayStackPaymentResponse
    {
        public string Message { get; set; }
    }
}
