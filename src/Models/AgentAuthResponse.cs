/*
 * Reports whether something was judged valid, with an accompanying message.
 */
namespace PrideRel.Models
{
    public class AgentAuthResponse
    {
        public bool IsValid { get; set; }
        public string Message { get; set; }
    }
}
