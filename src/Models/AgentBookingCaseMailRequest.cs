/*
 * Carries the agent, case, customer and product details for a booking-case mail request, every one
 * a string.
 */
namespace PrideRel.Models
{
    public class AgentBookingCaseMailRequest
    {
        public string AgentName { get; set; }
        public string AgentEmail { get; set; }
        public string CaseId { get; set; }
        public string CustomerNumber { get; set; }
        public string ProductClass { get; set; }
        public string ProductType { get; set; }
    }
}
