/*
 * Maps a SQLite table of countries: a Guid key, a code and a name.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class Countries
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public string CountryCode { get; set; }
        public string Country { get; set; }
    }
}
