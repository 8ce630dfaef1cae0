/*
 * Reads and inserts motor product rows, finding one by its primary key; updates come from the
 * Repository base.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class MotorProductRepository : Repository<MotorProduct>, IMotorProductRepository
    {
        public MotorProductRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        /// <summary>
        /// Null when no row has that Id.
        /// </summary>
        public Task<MotorProduct> GetMotorProductById(Guid motorProductId) => FindAsync(motorProductId);

        /// <summary>
        /// Inserts as given; no Id is assigned here.
        /// </summary>
        public Task<int> SaveAsync(MotorProduct motorProduct) => _connection.InsertAsync(motorProduct);
    }
}
