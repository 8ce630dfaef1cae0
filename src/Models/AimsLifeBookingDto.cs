/*
 * Gathers one life booking: agent, customer, product, quote, premiums, cover, duration, start
 * date, branch and beneficiaries.
 */
using System;
using System.Collections.Generic;

namespace PrideRel.Models
{
    public class AimsLifeBookingDto
    {
        public string AgentCode { get; set; }
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string ProductName { get; set; }
        public string QuoteId { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Premium { get; set; }
        public decimal AnnualPremium { get; set; }
        public decimal LifeCover { get; set; }
        public decimal TotalPremium { get; set; }
        public int PolicyDuration { get; set; }
        /// <summary>
        /// Left unset, this holds default(DateTime).
        /// </summary>
        public DateTime PolicyStartDate { get; set; }
        public string Branch { get; set; }
        public string DSA { get; set; }
        /// <summary>
        /// Starts as an empty list, so reading or adding works without a null check unless a caller
        /// assigns null.
        /// </summary>
        public List<Beneficiary> Beneficiaries { get; set; } = new List<Beneficiary>();
        public string CaseId { get; set; }
    }
}
