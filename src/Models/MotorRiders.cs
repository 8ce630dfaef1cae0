/*
 * Maps a SQLite table of the riders chosen for one motor product, linked by MotorProductId. Each
 * rider has a flag, a label string and an amount.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class MotorRiders
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public Guid MotorProductId { get; set; }
        public string BaseRate { get; set; }
        public double BaseRateAmount { get; set; }
        /// <summary>
        /// The flag and the amount are separate columns; nothing here zeroes the amount when the
        /// flag is false.
        /// </summary>
        public bool IsEBB { get; set; }
        public string EBB { get; set; }
        public double EBBAmount { get; set; }
        public bool IsFlood { get; set; }
        public string Flood { get; set; }
        public double FloodAmount { get; set; }
        public bool IsCarTracker { get; set; }
        public string CarTracker { get; set; }
        public double CarTrackerAmount { get; set; }
        public bool IsExtraTppd { get; set; }
        public string ExtraTppdValue { get; set; }
        public string ExtraTppdChoice { get; set; }
        public double ExtraTppdAmount { get; set; }
    }
}
