/*
 * A SQLite row for a travel product: name, contact and birth details, destination, variant, cover
 * and return dates, premium, duration, plan and policy type, and counts for four age categories.
 * The person count is kept as text, while the age category counts are integers.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class TravelProduct
    {
        /// <summary>
        /// Guid.Empty until TravelProductRepository.SaveAsync replaces it with a new Guid before
        /// inserting.
        /// </summary>
        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid ProductPlanId { get; set; }
        public string Address { get; set; }
        public string EmailAddress { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Nationality { get; set; }
        public string MiddleName { get; set; }
        public DateTime CoverStartDate { get; set; }
        public DateTime CoverEndDate { get; set; }
        public DateTime DateofBirth { get; set; }
        public int NoOfFirstAgeCategory { get; set; }
        public int NoOfSecondAgeCategory { get; set; }
        public int NoOfThirdAgeCategory { get; set; }
        public int NoOfFourthAgeCategory { get; set; }
        public string Gender { get; set; }
        public string Destination { get; set; }
        public string No_of_Persons { get; set; }
        public string Variant { get; set; }
        public DateTime ReturnDate { get; set; }
        public double Premium { get; set; }
        public string Duration { get; set; }
        public string PlanType { get; set; }
        public string PhoneNumber { get; set; }
        public string PolicyType { get; set; }
    }
}
