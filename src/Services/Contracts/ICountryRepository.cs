/*
 * Declares lookup of a Countries row by its country code.
 */
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface ICountryRepository
    {
        Task<Countries> GetCountryByCountryCode(string countryCode);
    }
}
