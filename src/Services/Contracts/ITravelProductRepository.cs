/*
 * Declares finding a travel product by Id and inserting one.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface ITravelProductRepository
    {
        Task<TravelProduct> GetTravelProductById(Guid travelProductId);
        Task<int> SaveAsync(TravelProduct travelProduct);
    }
}
