using System;

namespace PrideRel.Services.Contracts
{
    public interface ICalculatorService
    {
        /// <summary>Age at the nearest birthday on <paramref name="onDate"/> (today when null).</summary>
        int GetInsuranceAge(DateTime dateOfBirth, DateTime? onDate);
    }
}
