/*
 * Declares a class with no members, so it holds no response data.
 */
namespace PrideRel.Models
{
    public class CustomerOnboardingMailResponse
    {
    }
}
