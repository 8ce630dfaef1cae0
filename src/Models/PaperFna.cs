/*
 * Holds one paper FNA upload: customer name and email, upload date, agent code, file name and
 * image bytes.
 */
using System;

namespace PrideRel.Models
{
    public class PaperFna
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public DateTime DateUploaded { get; set; }
        public string AgentCode { get; set; }
        public string FileName { get; set; }
        public byte[] PaperFnaImage { get; set; }
    }
}
