namespace PrideRel.Models.CustomerOnboardingCreateCase
{
    public class PMRequestParam
    {
    }
}
