/*
 * Finds travel product rows by primary key and inserts new ones, filling in a key first when it is
 * missing.
 */
using System;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class TravelProductRepository : Repository<TravelProduct>, ITravelProductRepository
    {
        public TravelProductRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        public Task<TravelProduct> GetTravelProductById(Guid travelProductId) => FindAsync(travelProductId);

        /// <summary>Inserts the product, giving it an Id when it has none.</summary>
        public Task<int> SaveAsync(TravelProduct travelProduct)
        {
            // A preset Id is kept; only Guid.Empty is replaced, and because the passed object is
            // changed in place, callers can read the new key afterwards.
            if (travelProduct.Id == Guid.Empty)
                travelProduct.Id = Guid.NewGuid();
            return _connection.InsertAsync(travelProduct);
        }
    }
}
