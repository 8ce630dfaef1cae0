/*
 * Maps a SQLite table of vehicles. Each vehicle is linked to a prospect and a product plan only by
 * the Guid values ProspectId and ProductPlanId, and carries its rate, premium and summary string.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class MotorProduct
    {
        /// <summary>
        /// Assigned by the caller; each row needs a distinct key.
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid ProspectId { get; set; }
        public Guid ProductPlanId { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleYear { get; set; }
        public string MotorMakeId { get; set; }
        public string MotorModelId { get; set; }
        public string VehicleValue { get; set; }
        /// <summary>
        /// This range is stored apart from VehicleValue, which is a string, so nothing here checks
        /// that value against it.
        /// </summary>
        public double CheckiMinValue { get; set; }
        public double CheckiMaxValue { get; set; }
        public string PlateNumber { get; set; }
        public string EngineNumber { get; set; }
        public string ChassisNumber { get; set; }
        public string CarUse { get; set; }
        public string BaseRate { get; set; }
        public bool IsRateConcession { get; set; }
        public double Premium { get; set; }
        public string GeneratedSummaryPdf { get; set; }
    }
}
