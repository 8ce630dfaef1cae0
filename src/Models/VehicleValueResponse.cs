/*
 * Reports a vehicle valuation: a success flag and message, a value, and a minimum and maximum.
 */
namespace PrideRel.Models
{
    public class VehicleValueResponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public double VehicleValue { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
    }
}
