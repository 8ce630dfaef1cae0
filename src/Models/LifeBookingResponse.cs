/*
 * Returns a success flag, a message and the booked policy's id.
 */
namespace PrideRel.Models
{
    public class LifeBookingResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string PolicyId { get; set; }
    }
}
