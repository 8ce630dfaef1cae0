/*
 * Wraps one access token, held as a string, with no other fields.
 */
namespace PrideRel.Models
{
    public class BearerTokenResponse
    {
        public string AccessToken { get; set; }
    }
}
