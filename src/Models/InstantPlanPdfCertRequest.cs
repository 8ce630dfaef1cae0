namespace PrideRel.Models
{
    public class InstantPlanPdfCertRequest
    {
    }
}
