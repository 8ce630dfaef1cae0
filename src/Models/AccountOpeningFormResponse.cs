/*
 * Carries a success flag and a message, with the document held as a string.
 */
namespace PrideRel.Models
{
    public class AccountOpeningFormResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string Document { get; set; }
    }
}
