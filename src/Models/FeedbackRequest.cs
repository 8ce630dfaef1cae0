namespace PrideRel.Models
{
    public class FeedbackRequest
    {
    }
}
