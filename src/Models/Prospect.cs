using SQLite;
using System;

namespace PrideRel.Models
{
    public class Prospect
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string CustomerNumber { get; set; }
        public DateTime Birthdate { get; set; }
    }
}
