/*
 * Holds what a travel certificate shows: policy number, insured name and email, passport,
 * destination, variant, cover dates, premium, product type, and the travellers as a list of
 * strings.
 */
using System;
using System.Collections.Generic;

namespace PrideRel.Models
{
    public class TravelCertRequest
    {
        public string PolicyNumber { get; set; }
        public string InsuredName { get; set; }
        public string EmailAddress { get; set; }
        public string PassportNumber { get; set; }
        public string Destination { get; set; }
        public string Variant { get; set; }
        public DateTime CoverStartDate { get; set; }
        public DateTime CoverEndDate { get; set; }
        public double Premium { get; set; }
        public List<string> Travellers { get; set; }
        public string ProductType { get; set; }
    }
}
