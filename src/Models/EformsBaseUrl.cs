namespace PrideRel.Models
{
    public class EformsBaseUrl
    {
    }
}
