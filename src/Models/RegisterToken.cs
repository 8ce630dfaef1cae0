/*
 * Pairs an agent code with a password for token registration.
 */
namespace PrideRel.Models
{
    public class RegisterToken
    {
        public string AgentCode { get; set; }
        public string Password { get; set; }
    }
}
