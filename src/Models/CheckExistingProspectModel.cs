/*
 * Declares a class with no members, so instances carry no data.
 */
namespace PrideRel.Models
{
    public class CheckExistingProspectModel
    {
    }
}
