/*
 * Declares the prospect store: list all, find by Id, insert and update, with the update inherited
 * from the Repository base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IProspectRepository
    {
        Task<List<Prospect>> GetAll();
        Task<Prospect> GetById(Guid id);
        Task<int> SaveProspectClientAsync(Prospect prospect);
        Task<int> UpdateAsync(Prospect prospect);
    }
}
