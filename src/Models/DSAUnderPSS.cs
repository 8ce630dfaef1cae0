/*
 * Pairs an agent code with a name, both plain strings.
 */
namespace PrideRel.Models
{
    public class DSAUnderPSS
    {
        public string AgentCode { get; set; }
        public string Name { get; set; }
    }
}
