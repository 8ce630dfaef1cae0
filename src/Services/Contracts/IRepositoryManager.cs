using System.Threading.Tasks;
using SQLite;

namespace PrideRel.Services.Contracts
{
    public interface IRepositoryManager
    {
        bool IsInitialized { get; }

        /// <summary>The one connection every repository uses.</summary>
        SQLiteAsyncConnection Connection { get; }

        Task<bool> Initialize();
    }
}
