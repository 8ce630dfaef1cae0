/*
 * Pairs a numeric identifier with a destination name.
 */
namespace PrideRel.Models
{
    public class TravelDestinations
    {
        public int Id { get; set; }
        public string Destination { get; set; }
    }
}
