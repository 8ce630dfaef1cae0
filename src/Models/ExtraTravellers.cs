/*
 * Maps a SQLite table of extra travellers, each with a Guid key, names, a birth date and a group
 * passport number.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class ExtraTravellers
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// Stored as its own column; nothing here builds it from FirstName and LastName.
        /// </summary>
        public string FullName { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string GroupPassportNumber { get; set; }
    }
}
