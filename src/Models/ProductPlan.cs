using SQLite;
using System;

namespace PrideRel.Models
{
    public class ProductPlan
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
