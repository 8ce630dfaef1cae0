/*
 * Holds a prospect's name, birth date, contact details, address and customer number, plus who
 * created the record, when, and whether a case exists. Title and Gender are integer codes, not
 * text.
 */
using System;

namespace PrideRel.Models
{
    public class ProspectDetails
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
        public DateTime DateCreated { get; set; }
        public bool CaseCreated { get; set; }
    }
}
