/*
 * Carries one vehicle booking: customer contact, vehicle details, branch, start date and the
 * driver's license file with its name. Every field is a string, including the year and the start
 * date, so any parsing happens outside this class.
 */
namespace PrideRel.Models
{
    public class AutoGoBookingRequest
    {
        public string AgentCode { get; set; }
        public string CustomerNumber { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string State { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleYear { get; set; }
        public string RegistrationNumber { get; set; }
        public string ChassisNumber { get; set; }
        public string EngineNumber { get; set; }
        public string Branch { get; set; }
        public string StartDate { get; set; }
        public string DriversLicenseFileName { get; set; }
        public string DriversLicense { get; set; }
    }
}
