/*
 * Carries a person's name and email with a form's name and link.
 */
namespace PrideRel.Models
{
    public class EformRequest
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string FormName { get; set; }
        public string FormLink { get; set; }
    }
}
