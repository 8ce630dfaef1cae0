namespace PrideRel.Models
{
    public class TravelCertRequest
    {
    }
}
