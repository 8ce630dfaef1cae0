namespace PrideRel.Models
{
    public class MotorPdfRequest
    {
    }
}
