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
        public int Gender { get; set; }
        public byte[] ProfilePicture { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public DateTime Birthdate { get; set; }
        public int Age { get; set; }
        public string MobileNumber { get; set; }
        public string Address { get; set; }
        public string Nationality { get; set; }
        public string StateOfOrigin { get; set; }
        public string CustomerNumber { get; set; }
    }
}
