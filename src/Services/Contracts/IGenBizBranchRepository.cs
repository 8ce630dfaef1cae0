using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IGenBizBranchRepository
    {
        Task<GenBizBranch> GetBranchByBranchCode(string branchCode);
    }
}
