namespace PrideRel.Models
{
    /// <summary>An external agent's sign-in, first-time password, reset-code or password-change request.</summary>
    public class ExternalAgentRequest
    {
        public string AgentCode { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string GeneratedCode { get; set; }
    }
}
