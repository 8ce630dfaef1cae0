/*
 * Reads and records the e-marketing status rows linked to a prospect, on the shared connection
 * from the Repository base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class EmarketingStatusRepository : Repository<EmarketingStatus>, IEmarketingStatusRepository
    {
        public EmarketingStatusRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        /// <summary>The e-marketing mails sent to a prospect, newest first.</summary>
        public Task<List<EmarketingStatus>> GetByProspectId(Guid prospectId) =>
            _connection.Table<EmarketingStatus>().Where(s => s.ProspectId == prospectId).OrderByDescending(s => s.Date).ToListAsync();

        /// <summary>
        /// Inserts as given and resolves to the rows inserted; unlike AgentRepository.SaveAsync, it
        /// assigns no Id.
        /// </summary>
        public Task<int> SaveAsync(EmarketingStatus status) => _connection.InsertAsync(status);
    }
}
