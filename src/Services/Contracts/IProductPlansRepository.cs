using System;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IProductPlansRepository
    {
        Task<ProductPlan> GetProductPlanByProductPlanId(Guid productPlanId);
        Task<int> UpdateAsync(ProductPlan productPlan);
    }
}
