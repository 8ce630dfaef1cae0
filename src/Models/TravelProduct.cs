using SQLite;
using System;

namespace PrideRel.Models
{
    public class TravelProduct
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
