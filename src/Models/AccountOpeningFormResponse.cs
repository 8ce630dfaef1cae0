namespace PrideRel.Models
{
    public class AccountOpeningFormResponse
    {
    }
}
