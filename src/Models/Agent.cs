using SQLite;
using System;

namespace PrideRel.Models
{
    public class Agent
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public string AgentCode { get; set; }
        public string FirstName { get; set; }
        public string EmailAddress { get; set; }
        public string Branch { get; set; }
        public string ContactNumber { get; set; }
        public string Location { get; set; }
        public string AgentAuthToken { get; set; }
        public string TokenEncrypt { get; set; }
        public byte[] Picture { get; set; }
    }
}
