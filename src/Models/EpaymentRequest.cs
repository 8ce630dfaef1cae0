/*
 * Declares a class with no members, so its instances hold nothing.
 */
namespace PrideRel.Models
{
    public class EpaymentRequest
    {
    }
}
