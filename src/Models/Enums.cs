/*
 * A static class with no members, so it cannot be instantiated and holds nothing.
 */
namespace PrideRel.Models
{
    public static class Enums
    {
    }
}
