/*
 * Returns a success flag and a message, with a policy number and a document string.
 */
namespace PrideRel.Models
{
    public class GeneralBizPdfCertResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string PolicyNumber { get; set; }
        public string Document { get; set; }
    }
}
