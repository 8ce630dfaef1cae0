namespace PrideRel.Models
{
    /// <summary>A beneficiary named on a life policy, as the summary's beneficiary template shows it.</summary>
    public class Beneficiary
    {
        public string FullName { get; set; }
        public string Type { get; set; }
    }
}
