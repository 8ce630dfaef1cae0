namespace PrideRel.Models
{
    public class InstantPlanQuoteReq
    {
    }
}
