/*
 * Maps a SQLite table of branches: a Guid key, an integer code and a name.
 */
using SQLite;
using System;

namespace PrideRel.Models
{
    public class GenBizBranch
    {
        [PrimaryKey]
        public Guid Id { get; set; }

        public int BranchCode { get; set; }
        public string BranchName { get; set; }
    }
}
