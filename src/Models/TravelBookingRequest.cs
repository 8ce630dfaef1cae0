namespace PrideRel.Models
{
    public class TravelBookingRequest
    {
    }
}
