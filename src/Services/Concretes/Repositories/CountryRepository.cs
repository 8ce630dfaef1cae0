/*
 * Looks up stored Countries rows by code on the shared connection from the Repository base.
 */
using System.Threading.Tasks;
using PrideRel.Models;
using PrideRel.Services.Contracts;

namespace PrideRel.Services.Concretes.Repositories
{
    public class CountryRepository : Repository<Countries>, ICountryRepository
    {
        public CountryRepository(IRepositoryManager repositoryManager) : base(repositoryManager)
        {
        }

        /// <summary>
        /// Null when no row has the code; with duplicates, which row comes back is not fixed, since
        /// no order is given.
        /// </summary>
        public Task<Countries> GetCountryByCountryCode(string countryCode) =>
            _connection.Table<Countries>().Where(country => country.CountryCode == countryCode).FirstOrDefaultAsync();
    }
}
