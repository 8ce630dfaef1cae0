/*
 * Declares inserting a list of motor documents in one call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PrideRel.Models;

namespace PrideRel.Services.Contracts
{
    public interface IMotorDocumentRepository
    {
        Task<int> SaveAllAsync(List<Documents> documents);
    }
}
