/*
 * Pairs an email address with a password for signing in.
 */
namespace PrideRel.Models
{
    public class ErranderSignInModel
    {
        public string EmailAddress { get; set; }
        public string Password { get; set; }
    }
}
