namespace PrideRel.Models
{
    public class GeneralBizPdfCertResponse
    {
    }
}
