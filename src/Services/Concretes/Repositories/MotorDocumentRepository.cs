/*
 * Inserts motor document rows in bulk on the shared connection from the Repository base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class MotorDocumentRepository : Repository<Documents>, IMotorDocumentRepository
    {
        public MotorDocumentRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        /// <summary>
        /// Every list item becomes a new row; the result counts the rows inserted.
        /// </summary>
        public Task<int> SaveAllAsync(List<Documents> documents) => _connection.InsertAllAsync(documents);
    }
}
