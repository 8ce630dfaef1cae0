namespace PrideRel.Models
{
    public class AimsCustomerUpdateModel
    {
    }
}
