/*
 * Maps a SQLite table of prospects: personal details, customer number, picture and creation data,
 * plus two computed properties that are not stored.
 */
using SQLite;
using System;
using System.Linq;

namespace PrideRel.Models
{
    public class Prospect
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public int TitleId { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public int Gender { get; set; }
        /// <summary>
        /// Age is a separate column; nothing here derives it from Birthdate, so the two can differ.
        /// </summary>
        public DateTime Birthdate { get; set; }
        public int Age { get; set; }
        public string MobileNumber { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string StateOfOrigin { get; set; }
        public string Nationality { get; set; }
        public string CustomerNumber { get; set; }
        public byte[] ProfilePicture { get; set; }
        public string CreatedBy { get; set; }
        /// <summary>
        /// DateCreated and CreatedDate are separate columns, with no link between them here.
        /// </summary>
        public DateTime DateCreated { get; set; }
        public DateTime CreatedDate { get; set; }
        public bool CaseCreated { get; set; }

        /// <summary>
        /// Skips null or empty parts but keeps whitespace-only ones, then joins the rest with
        /// single spaces. For example, "A", null, "B" gives "A B", and three empty parts give an
        /// empty string.
        /// </summary>
        [Ignore]
        public string FullName => string.Join(" ", new[] { FirstName, MiddleName, LastName }.Where(n => !string.IsNullOrEmpty(n)));

        /// <summary>
        /// Ignored by SQLite, so it is rebuilt from Id in the default hyphenated form on every
        /// read.
        /// </summary>
        [Ignore]
        public string IdString => Id.ToString();
    }
}
