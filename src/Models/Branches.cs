/*
 * Maps a SQLite table whose only column is its Guid key.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class Branches
    {
        [PrimaryKey]
        public Guid Id { get; set; }
    }
}
