/*
 * Declares the product plan store: find by Id, update, list all, list per prospect and insert.
 * ProductPlansRepository inherits its update.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IProductPlansRepository
    {
        Task<ProductPlan> GetProductPlanByProductPlanId(Guid productPlanId);
        Task<int> UpdateAsync(ProductPlan productPlan);
        Task<List<ProductPlan>> GetAll();
        Task<List<ProductPlan>> GetProductPlansByProspectId(Guid prospectId);
        Task<int> SaveProductPlanAsync(ProductPlan productPlan);
    }
}
