namespace PrideRel.Models
{
    public class AgentSignInResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public Agent Agent { get; set; }
        /// <summary>An external agent whose password was never set: the app asks for one.</summary>
        public bool IsFirstTimeLogin { get; set; }
    }
}
