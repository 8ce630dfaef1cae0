/*
 * Carries a success flag, a message and a status string for a case.
 */
namespace PrideRel.Models
{
    public class CaseIdStatusResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string Status { get; set; }
    }
}
