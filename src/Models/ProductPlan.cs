using SQLite;
using System;

namespace PrideRel.Models
{
    public class ProductPlan
    {
        [PrimaryKey]
        public Guid Id { get; set; }
        public string PlanCategory { get; set; }
        public string PolicyId { get; set; }
        public bool IsPolicyId { get; set; }
        public bool IsNotPolicyId { get; set; }
        public bool IsMailSent { get; set; }
        public bool IsNotMailSent { get; set; }
    }
}
