/*
 * Declares a class with no members, so its instances carry no data.
 */
namespace PrideRel.Models
{
    public class FeatureUsage
    {
    }
}
