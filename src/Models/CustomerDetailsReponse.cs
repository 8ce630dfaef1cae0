using System;

namespace PrideRel.Models
{
    public class CustomerDetailsReponse
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public CustomerDetails Result { get; set; }
    }

    /// <summary>A customer record of the back office, also a row of the customer search.</summary>
    public class CustomerDetails
    {
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime DateOfBirth { get; set; }
        public bool IsToggled { get; set; }
        public string Nationality { get; set; }
    }
}
