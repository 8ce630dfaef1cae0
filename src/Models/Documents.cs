using SQLite;
using System;

namespace PrideRel.Models
{
    public class Documents
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
