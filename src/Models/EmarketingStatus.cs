using SQLite;
using System;

namespace PrideRel.Models
{
    public class EmarketingStatus
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
