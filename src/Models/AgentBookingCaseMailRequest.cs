namespace PrideRel.Models
{
    public class AgentBookingCaseMailRequest
    {
    }
}
