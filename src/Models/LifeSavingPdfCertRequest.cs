namespace PrideRel.Models
{
    public class LifeSavingPdfCertRequest
    {
    }
}
