namespace PrideRel.Models
{
    public class ResultSample
    {
    }
}
