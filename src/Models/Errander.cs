/*
 * Holds a person's names, contact details, birth date, home address, state, BVN and password. All
 * are plain properties, and nothing here validates any of them.
 */
using System;

namespace PrideRel.Models
{
    public class Errander
    {
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string HomeAddress { get; set; }
        public string State { get; set; }
        public string BVN { get; set; }
        public string Password { get; set; }
    }
}
