/*
 * Keeps the local branch list, with a lookup by numeric branch code and a full replacement from a
 * new list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class GenBizBranchRepository : Repository<GenBizBranch>, IGenBizBranchRepository
    {
        public GenBizBranchRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        /// <summary>
        /// Null when no branch has the code.
        /// </summary>
        public Task<GenBizBranch> GetBranchByBranchCode(int branchCode) =>
            _connection.Table<GenBizBranch>().Where(branch => branch.BranchCode == branchCode).FirstOrDefaultAsync();

        /// <summary>Replaces the stored branches with the back office's current list.</summary>
        public async Task<int> SaveBranchesAsync(List<GenBizBranch> branches)
        {
            // Rows cleared here stay gone if the insert below fails, which leaves the table empty.
            // An empty list also ends with no branches and a result of 0.
            await _connection.DeleteAllAsync<GenBizBranch>();
            return await _connection.InsertAllAsync(branches);
        }
    }
}
