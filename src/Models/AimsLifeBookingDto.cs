namespace PrideRel.Models
{
    public class AimsLifeBookingDto
    {
        public string CaseId { get; set; }
        public string CustomerNumber { get; set; }
        public string ProductType { get; set; }
        public string AgentCode { get; set; }
    }
}
