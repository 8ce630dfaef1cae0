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

        public Task<GenBizBranch> GetBranchByBranchCode(string branchCode) =>
            _connection.Table<GenBizBranch>().Where(branch => branch.BranchCode == branchCode).FirstOrDefaultAsync();
    }
}
