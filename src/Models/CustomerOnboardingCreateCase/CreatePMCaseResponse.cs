/*
 * Carries either an app_number or an error object holding a message. Both are references, so
 * either may be null.
 */
namespace PrideRel.Models.CustomerOnboardingCreateCase
{
    public class CreatePMCaseResponse
    {
        public string app_number { get; set; }
        public CreatePMCaseError error { get; set; }
    }

    public class CreatePMCaseError
    {
        public string message { get; set; }
    }
}
