using SQLite;
using System;

namespace PrideRel.Models
{
    public class MotorRiders
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public Guid MotorProductId { get; set; }
    }
}
