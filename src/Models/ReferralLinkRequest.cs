namespace PrideRel.Models
{
    public class ReferralLinkRequest
    {
    }
}
