/*
 * An empty response type with no properties to carry data.
 */
namespace PrideRel.Models
{
    public class TokenResponse
    {
    }
}
