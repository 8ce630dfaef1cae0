namespace PrideRel.Models
{
    public class EPPprojectionsheetRequest
    {
    }
}
