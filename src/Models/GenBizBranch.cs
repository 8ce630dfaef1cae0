using SQLite;
using System;

namespace PrideRel.Models
{
    public class GenBizBranch
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public string BranchCode { get; set; }
    }
}
