/*
 * Describes an agent as a row of a local SQLite table through sqlite-net attributes. Id is the
 * key, and every other public property becomes a column, including the picture as raw bytes and
 * the two token strings.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class Agent
    {
        /// <summary>
        /// The caller assigns Id before insert. The attribute makes it the table key, so each
        /// stored agent needs a distinct value.
        /// </summary>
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
        public string FullName { get; set; }
        public int Gender { get; set; }
        public bool IsAdvisor { get; set; }
        public bool IsTeamManager { get; set; }
        public int SbuCode { get; set; }
        public string SubAgentCode { get; set; }
        public string PssUsername { get; set; }
        public string SbuName { get; set; }
        public string SBU { get; set; }
        public string PolicyProcessingRegion { get; set; }
        public int PolicyProcessingRegionID { get; set; }
        public bool IsExternalAgent { get; set; }
    }
}
