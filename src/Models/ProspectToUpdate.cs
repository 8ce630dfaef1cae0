using System;

namespace PrideRel.Models
{
    /// <summary>A prospect the back office holds, found by its name, birth date and phone, with the details to store on it.</summary>
    public class ProspectToUpdate
    {
        public int Title { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public int Gender { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerNumber { get; set; }
        public string CreatedBy { get; set; }
    }
}
