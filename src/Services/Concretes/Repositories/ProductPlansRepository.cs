using System;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class ProductPlansRepository : Repository<ProductPlan>, IProductPlansRepository
    {
        public ProductPlansRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        public Task<ProductPlan> GetProductPlanByProductPlanId(Guid productPlanId) => FindAsync(productPlanId);
    }
}
