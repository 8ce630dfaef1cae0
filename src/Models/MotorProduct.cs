using SQLite;
using System;

namespace PrideRel.Models
{
    public class MotorProduct
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
