/*
 * A SQLite table row whose only column is a Guid primary key.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class SyncDate
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
