/*
 * Declares finding a product's rider row by product Id and inserting rider rows.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IMotorRidersRepository
    {
        Task<MotorRiders> GetMotorRidersByMotorProductId(Guid motorProductId);
        Task<int> SaveAsync(MotorRiders motorRiders);
    }
}
