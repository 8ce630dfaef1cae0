/*
 * Stores prospect rows: all of them, one by primary key, and inserts. Updates come from the
 * Repository base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class ProspectRepository : Repository<Prospect>, IProspectRepository
    {
        public ProspectRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        public Task<List<Prospect>> GetAll() => _connection.Table<Prospect>().ToListAsync();

        /// <summary>
        /// Null when no row has that Id.
        /// </summary>
        public Task<Prospect> GetById(Guid id) => FindAsync(id);

        /// <summary>
        /// Inserts as given, with no Id assigned, and resolves to the rows inserted.
        /// </summary>
        public Task<int> SaveProspectClientAsync(Prospect prospect) => _connection.InsertAsync(prospect);
    }
}
