/*
 * Declares a class with no members, so instances hold no data.
 */
namespace PrideRel.Models
{
    public class LifeDocumentPdfRequest
    {
    }
}
