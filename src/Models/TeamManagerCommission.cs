/*
 * Carries a user's team commission result: a success flag and message, and counts of senior
 * advisors and advisors split into active and inactive. It also holds individual and group life
 * inflow, commission and bonus, combined life figures and a total override. Counts are decimal
 * like the money values, and nothing here derives the combined figures from the parts.
 */
namespace PrideRel.Models
{
    public class TeamManagerCommission
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public string Username { get; set; }
        public decimal NumberOfSeniorAdvisors { get; set; }
        public decimal NumberOfAdvisors { get; set; }
        public decimal ActiveSeniorAdvisors { get; set; }
        public decimal InactiveSeniorAdvisors { get; set; }
        public decimal ActiveAdvisors { get; set; }
        public decimal InactiveAdvisors { get; set; }
        public decimal IndividualLifeInflow { get; set; }
        public decimal IndividualLifeCommission { get; set; }
        public decimal IndividualLifeBonus { get; set; }
        public decimal GroupLifeInflow { get; set; }
        public decimal GroupLifeCommission { get; set; }
        public decimal GroupLifeBonus { get; set; }
        public decimal LifeInflow { get; set; }
        public decimal LifeCommission { get; set; }
        public decimal LifeBonus { get; set; }
        public decimal TotalOverride { get; set; }
    }
}
