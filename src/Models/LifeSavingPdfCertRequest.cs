/*
 * Carries one policy's customer, premium, cover, duration and beneficiaries for a certificate
 * request.
 */
using System.Collections.Generic;

namespace PrideRel.Models
{
    public class LifeSavingPdfCertRequest
    {
        public string PolicyId { get; set; }
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Premium { get; set; }
        public decimal LifeCover { get; set; }
        public decimal TotalPremium { get; set; }
        public int PolicyDuration { get; set; }
        /// <summary>
        /// This list has no initializer, so it remains null until a caller sets it.
        /// </summary>
        public List<Beneficiary> Beneficiaries { get; set; }
    }
}
