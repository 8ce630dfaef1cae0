/*
 * Pairs an agent code with a single free-text comment string.
 */
namespace PrideRel.Models
{
    public class PrideRelProcessEfficiency
    {
        public string AgentCode { get; set; }
        public string Comment { get; set; }
    }
}
