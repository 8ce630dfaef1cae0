namespace PrideRel.Models
{
    public class LifeBookingResponse
    {
    }
}
