/*
 * Carries a customer number with the email, phone and address to update.
 */
namespace PrideRel.Models
{
    public class AimsCustomerUpdateModel
    {
        public string CustomerNumber { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
    }
}
