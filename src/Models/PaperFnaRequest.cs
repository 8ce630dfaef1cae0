/*
 * Carries the customer, email, upload date and agent code, without the image that PaperFna holds.
 */
using System;

namespace PrideRel.Models
{
    public class PaperFnaRequest
    {
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public DateTime DateUploaded { get; set; }
        public string AgentCode { get; set; }
    }
}
