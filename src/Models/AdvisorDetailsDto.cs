namespace PrideRel.Models
{
    public class AdvisorDetailsDto
    {
        public string AgentName { get; set; }
        public string Email { get; set; }
    }
}
