using System;
using System.Threading.Tasks;
using PrideRel.Services.Contracts;
using SQLite;

namespace PrideRel.Services.Concretes.Repositories
{
    /// <summary>
    /// Reads and writes one table on the connection the RepositoryManager holds.
    /// </summary>
    public abstract class Repository<T> where T : new()
    {
        protected readonly SQLiteAsyncConnection _connection;

        protected Repository(IRepositoryManager repositoryManager)
        {
            _connection = repositoryManager.Connection;
        }

        /// <summary>The row with this primary key, or null.</summary>
        protected Task<T> FindAsync(Guid id) => _connection.FindAsync<T>(id);

        public Task<int> UpdateAsync(T item) => _connection.UpdateAsync(item);
    }
}
