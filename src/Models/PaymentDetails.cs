namespace PrideRel.Models
{
    public class PaymentDetails
    {
    }
}
