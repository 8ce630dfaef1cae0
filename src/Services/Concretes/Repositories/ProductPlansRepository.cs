/*
 * Stores product plan rows: a lookup by primary key, all rows, the rows for one prospect, and
 * inserts. Updates come from the Repository base.
 */
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Null when no row has that Id.
        /// </summary>
        public Task<ProductPlan> GetProductPlanByProductPlanId(Guid productPlanId) => FindAsync(productPlanId);

        public Task<List<ProductPlan>> GetAll() => _connection.Table<ProductPlan>().ToListAsync();

        /// <summary>
        /// An empty list, not null, when the prospect has no plans.
        /// </summary>
        public Task<List<ProductPlan>> GetProductPlansByProspectId(Guid prospectId) =>
            _connection.Table<ProductPlan>().Where(p => p.ProspectId == prospectId).ToListAsync();

        /// <summary>
        /// Inserts as given, with no Id assigned.
        /// </summary>
        public Task<int> SaveProductPlanAsync(ProductPlan productPlan) => _connection.InsertAsync(productPlan);
    }
}
