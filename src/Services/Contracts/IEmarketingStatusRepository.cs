/*
 * Declares reading a prospect's e-marketing status rows and inserting a new one, both
 * asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IEmarketingStatusRepository
    {
        Task<List<EmarketingStatus>> GetByProspectId(Guid prospectId);
        Task<int> SaveAsync(EmarketingStatus status);
    }
}
