/*
 * Gathers a travel booking: agent and branch, plan type, variant, destination, cover start and
 * end, and the premium. It adds the traveller's personal, contact, nationality, identity and
 * passport details, the purpose of the trip and any extra travellers. Duration is text beside
 * DateTime cover dates, and nothing here checks that they agree.
 */
using System;
using System.Collections.Generic;

namespace PrideRel.Models
{
    public class TravelBookingRequest
    {
        public string AgentCode { get; set; }
        public string Branch { get; set; }
        public string PlanType { get; set; }
        public string Variant { get; set; }
        public string Destination { get; set; }
        public DateTime CoverStartDate { get; set; }
        public DateTime CoverEndDate { get; set; }
        public string Duration { get; set; }
        public double Premium { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string Gender { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string Address { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string Nationality { get; set; }
        public string BVN { get; set; }
        public string PassportNumber { get; set; }
        public string PurposeOfTrip { get; set; }
        public string PassportFileName { get; set; }
        public string PassportDocument { get; set; }
        /// <summary>
        /// Left null unless set, since no empty list is created by default.
        /// </summary>
        public List<ExtraTravellers> ExtraTravellers { get; set; }
    }
}
