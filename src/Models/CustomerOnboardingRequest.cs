/*
 * Declares a class with no members; its instances carry nothing at all.
 */
namespace PrideRel.Models
{
    public class CustomerOnboardingRequest
    {
    }
}
