/*
 * Carries the customer, vehicle, premium, start and end dates, payment reference and policy id for
 * a certificate request. Every value is a string, including the dates and the premium, so
 * formatting is settled before the values are set here.
 */
namespace PrideRel.Models
{
    public class GeneralBizPdfCertRequest
    {
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PolicyType { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleYear { get; set; }
        public string RegistrationNumber { get; set; }
        public string ChassisNumber { get; set; }
        public string Premium { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string PaymentReference { get; set; }
        public string PolicyId { get; set; }
    }
}
