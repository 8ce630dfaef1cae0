/*
 * Holds one advisor's commission figures under a success flag and a message. Every figure is a
 * decimal set from outside and none is computed here. PercentageAchieved is therefore not kept in
 * step with Budget and Actual, and the individual, group and combined life amounts are separate
 * values that this class never adds together.
 */
namespace PrideRel.Models
{
    public class AdvisorCommission
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string Username { get; set; }
        public decimal Budget { get; set; }
        public decimal Actual { get; set; }
        public decimal IndividualLifeInflow { get; set; }
        public decimal IndividualLifeCommission { get; set; }
        public decimal IndividualLifeBonus { get; set; }
        public decimal PercentageAchieved { get; set; }
        public decimal LifeInflow { get; set; }
        public decimal LifeCommission { get; set; }
        public decimal GroupLifeInflow { get; set; }
        public decimal GroupLifeCommission { get; set; }
        public decimal GroupLifeBonus { get; set; }
        public decimal LifeBonus { get; set; }
        public decimal TotalOverride { get; set; }
    }
}
