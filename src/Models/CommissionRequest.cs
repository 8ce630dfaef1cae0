namespace PrideRel.Models
{
    public class CommissionRequest
    {
        public string AgentCode { get; set; }
        public int Year { get; set; }
        /// <summary>1 to 12; null asks for the year to date.</summary>
        public int? Month { get; set; }
    }
}
