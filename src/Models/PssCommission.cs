/*
 * Carries the outcome of a commission lookup: a success flag and message, then inflow, commission,
 * budget, actual, percentage-achieved and override figures. All figures are decimal, so money
 * avoids binary rounding, and DsmCode is the only other text field.
 */
namespace PrideRel.Models
{
    public class PssCommission
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public decimal MotorInflow { get; set; }
        public decimal NonMotorInflow { get; set; }
        public decimal Actual { get; set; }
        public decimal Budget { get; set; }
        public decimal MotorCommission { get; set; }
        public decimal NonMotorCommission { get; set; }
        public decimal TotalCommission { get; set; }
        public decimal PercentageAchieved { get; set; }
        public decimal LifeInflow { get; set; }
        public decimal LifeCommission { get; set; }
        public string DsmCode { get; set; }
        public decimal NumberSlg { get; set; }
        public decimal TotalOverride { get; set; }
    }
}
