/*
 * An empty request type with no properties to carry data.
 */
namespace PrideRel.Models
{
    public class SavedBookingRequest
    {
    }
}
