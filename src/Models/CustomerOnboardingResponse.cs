/*
 * Declares a class with no members; instances of it carry nothing.
 */
namespace PrideRel.Models
{
    public class CustomerOnboardingResponse
    {
    }
}
