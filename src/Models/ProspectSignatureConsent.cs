/*
 * An empty model type with no properties to carry data.
 */
namespace PrideRel.Models
{
    public class ProspectSignatureConsent
    {
    }
}
