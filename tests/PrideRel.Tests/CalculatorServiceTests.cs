/*
 * Resolves the calculator from the app's container and checks that insurance age counts to the
 * nearest birthday.
 */
using System;
using PrideRel.Services.Contracts;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    public class CalculatorServiceTests
    {
        [Fact]
        public void InsuranceAgeIsTheAgeAtTheNearestBirthday()
        {
            using var phone = new Phone();
            var calculator = phone.App.Container.Resolve<ICalculatorService>();
            var born = new DateTime(1990, 3, 15);

            // Born 15 March 1990: 14 September 2025 is just short of 35½, giving 35; from 15
            // September it rounds up to 36.
            Assert.Equal(35, calculator.GetInsuranceAge(born, new DateTime(2025, 9, 14)));
            Assert.Equal(36, calculator.GetInsuranceAge(born, new DateTime(2025, 9, 15)));
            Assert.Equal(36, calculator.GetInsuranceAge(born, new DateTime(2026, 3, 14)));
            Assert.Equal(36, calculator.GetInsuranceAge(born, new DateTime(2026, 3, 15)));
        }
    }
}
