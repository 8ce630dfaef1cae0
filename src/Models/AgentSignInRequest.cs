/*
 * Holds a username and a password as plain strings for signing in.
 */
namespace PrideRel.Models
{
    public class AgentSignInRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
