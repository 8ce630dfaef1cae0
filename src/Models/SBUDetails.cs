/*
 * Pairs a numeric SBU code with its name.
 */
namespace PrideRel.Models
{
    public class SBUDetails
    {
        public int SbuCode { get; set; }
        public string SbuName { get; set; }
    }
}
