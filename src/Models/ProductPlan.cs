/*
 * Maps a SQLite table of plans, each linked to a prospect by ProspectId. It tracks the quote,
 * policy and case ids, the payment and the mail state through independent boolean columns.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class ProductPlan
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public Guid ProspectId { get; set; }
        public string PlanCategory { get; set; }
        public string PlanIcon { get; set; }
        public string QuoteId { get; set; }
        public string PolicyId { get; set; }
        public string CaseId { get; set; }
        public string AmountPaid { get; set; }
        public bool IsQuoteId { get; set; }
        public bool IsPolicyId { get; set; }
        /// <summary>
        /// Stored beside IsPolicyId and not derived from it. The same holds for IsNotMailSent and
        /// IsMailSent, so both flags of a pair can be true at once.
        /// </summary>
        public bool IsNotPolicyId { get; set; }
        public bool IsCaseId { get; set; }
        public bool IsRetryBooking { get; set; }
        public bool IsMailSent { get; set; }
        public bool IsNotMailSent { get; set; }
        public DateTime DateCreated { get; set; }
        public string PaymentReference { get; set; }

        /// <summary>
        /// Ignored by SQLite and recomputed from Id on each read.
        /// </summary>
        [Ignore]
        public string IdString => Id.ToString();
    }
}
