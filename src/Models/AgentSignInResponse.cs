namespace PrideRel.Models
{
    public class AgentSignInResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public Agent Agent { get; set; }
    }
}
