namespace PrideRel.Models
{
    public class CaseIdStatusResponse
    {
    }
}
