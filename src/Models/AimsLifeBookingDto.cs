namespace PrideRel.Models
{
    public class AimsLifeBookingDto
    {
    }
}
