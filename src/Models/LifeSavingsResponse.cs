/*
 * Returns a success flag and a message, with a quote id as a string.
 */
namespace PrideRel.Models
{
    public class LifeSavingsResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string QuoteId { get; set; }
    }
}
