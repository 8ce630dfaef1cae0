/*
 * Asks for a travel cost with an email and phone, destination and plan, an integer duration, the
 * number of persons, policy and insurance type codes, and a list of ages.
 */
using System.Collections.Generic;

namespace PrideRel.Models
{
    public class TravelCostRequestModel
    {
        public string Email { get; set; }
        public int DestinationID { get; set; }
        public int Duration { get; set; }
        public string PlanCode { get; set; }
        public string Phone { get; set; }
        public int NoOfPerson { get; set; }
        public int PolicyType { get; set; }
        public int TravelInsuranceType { get; set; }
        public List<int> Ages { get; set; }
    }
}
