/*
 * Pairs a numeric identifier with a variant name.
 */
namespace PrideRel.Models
{
    public class TravelVariants
    {
        public int Id { get; set; }
        public string Variant { get; set; }
    }
}
