/*
 * Stores the rider row kept for a motor product and finds it by that product's Id.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class MotorRidersRepository : Repository<MotorRiders>, IMotorRidersRepository
    {
        public MotorRidersRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        /// <summary>
        /// Null when the product has no rider row; if several exist, which one returns is not
        /// fixed.
        /// </summary>
        public Task<MotorRiders> GetMotorRidersByMotorProductId(Guid motorProductId) =>
            _connection.Table<MotorRiders>().Where(riders => riders.MotorProductId == motorProductId).FirstOrDefaultAsync();

        /// <summary>
        /// Inserts as given, with no Id assigned.
        /// </summary>
        public Task<int> SaveAsync(MotorRiders motorRiders) => _connection.InsertAsync(motorRiders);
    }
}
