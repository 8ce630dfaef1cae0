namespace PrideRel.Models
{
    /// <summary>One plan of the general log, with its customer.</summary>
    public class GeneralLog
    {
        public string CustomerName { get; set; }
        public string CustomerNumber { get; set; }
        public string PolicyName { get; set; }
        public string PolicyKey { get; set; }
        public int IsPolicyID { get; set; }
        public int IsCaseID { get; set; }
    }
}
