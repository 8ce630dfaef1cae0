namespace PrideRel.Models.CustomerOnboardingCreateCase
{
    public class CreatePMCaseResponse
    {
    }
}
