/*
 * Holds a person's email, first and last name, phone number and password, all as plain strings.
 */
namespace PrideRel.Models
{
    public class Seeker
    {
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }
    }
}
