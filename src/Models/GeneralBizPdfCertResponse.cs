namespace PrideRel.Models
{
    public class GeneralBizPdfCertResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
    }
}
