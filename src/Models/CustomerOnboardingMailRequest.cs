/*
 * Declares a class with no members, so it holds no request data.
 */
namespace PrideRel.Models
{
    public class CustomerOnboardingMailRequest
    {
    }
}
