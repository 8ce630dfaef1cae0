namespace PrideRel.Models
{
    public class EduPlanPdfCertRequest
    {
    }
}
