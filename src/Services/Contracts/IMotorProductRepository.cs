/*
 * Declares finding, updating and inserting motor products; the update comes from the Repository
 * base.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IMotorProductRepository
    {
        Task<MotorProduct> GetMotorProductById(Guid motorProductId);
        Task<int> UpdateAsync(MotorProduct motorProduct);
        Task<int> SaveAsync(MotorProduct motorProduct);
    }
}
