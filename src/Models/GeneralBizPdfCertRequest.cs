namespace PrideRel.Models
{
    public class GeneralBizPdfCertRequest
    {
    }
}
