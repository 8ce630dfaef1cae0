namespace PrideRel.Models
{
    public class LifeSavingPdfCertRequest
    {
        public string PolicyId { get; set; }
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string ProductType { get; set; }
    }
}
