using SQLite;
using System;

namespace PrideRel.Models
{
    public class ExtraTravellers
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
