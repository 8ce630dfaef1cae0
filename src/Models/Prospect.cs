using SQLite;
using System;

namespace PrideRel.Models
{
    public class Prospect
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
