/*
 * Returns a success flag and a message, with the policy number and premium as strings.
 */
namespace PrideRel.Models
{
    public class AutoGoResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string PolicyNumber { get; set; }
        public string Premium { get; set; }
    }
}
