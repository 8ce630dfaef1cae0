/*
 * Names a vehicle by make, model and year, all as text.
 */
namespace PrideRel.Models
{
    public class VehicleValueRequest
    {
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleYear { get; set; }
    }
}
