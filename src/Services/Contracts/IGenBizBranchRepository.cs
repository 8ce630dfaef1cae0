/*
 * Declares lookup of a branch by numeric code and replacement of the whole branch list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IGenBizBranchRepository
    {
        Task<GenBizBranch> GetBranchByBranchCode(int branchCode);
        Task<int> SaveBranchesAsync(List<GenBizBranch> branches);
    }
}
