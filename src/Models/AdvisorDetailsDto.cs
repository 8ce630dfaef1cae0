namespace PrideRel.Models
{
    public class AdvisorDetailsDto
    {
    }
}
