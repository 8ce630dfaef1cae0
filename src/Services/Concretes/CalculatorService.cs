using System;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes
{
    /// <summary>
    /// Insurance arithmetic.
    /// </summary>
    public class CalculatorService : ICalculatorService
    {
        /// <summary>
        /// The insurance age is the age at the nearest birthday: the age last birthday, plus one
        /// once more than half a year has passed since it.
        /// </summary>
        public int GetInsuranceAge(DateTime dateOfBirth, DateTime? onDate)
        {
            var date = (onDate ?? DateTime.Today).Date;
            var age = date.Year - dateOfBirth.Year;
            if (dateOfBirth.Date.AddYears(age) > date)
                age--;
            return dateOfBirth.Date.AddYears(age).AddMonths(6) <= date ? age + 1 : age;
        }
    }
}
