/*
 * Maps a SQLite row that records a product and a date against a prospect's Guid.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class EmarketingStatus
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid ProspectId { get; set; }
        public string Product { get; set; }
        public DateTime Date { get; set; }
    }
}
