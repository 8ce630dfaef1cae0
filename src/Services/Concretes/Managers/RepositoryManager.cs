/*
 * Owns the one SQLite connection the app's data layer works through and prepares its schema. The
 * constructor opens the connection through SQLiteDatabase.GetConnection. Initialize then creates
 * every table the models need before any of them is used. IsInitialized records whether all the
 * tables were created, so repeated calls do nothing once setup has succeeded.
 */
using PrideRel.Models;
using PrideRel.Services.Contracts;
using Newtonsoft.Json;
using SQLite;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace PrideRel.Services.Concretes.Managers
{
    public class RepositoryManager : IRepositoryManager
    {
        private readonly IDBConnectionParameters _dbConnectionParameters;
        /// <summary>
        /// Created once in the constructor and exposed through Connection, so every caller shares
        /// this same connection object.
        /// </summary>
        private readonly SQLiteAsyncConnection _connection;

        public bool IsInitialized { get; private set; }

        public SQLiteAsyncConnection Connection => _connection;

        /// <summary>
        /// Opens the connection straight away, so a bad file path throws here rather than in
        /// Initialize. IsInitialized starts false until Initialize succeeds.
        /// </summary>
        public RepositoryManager(IDBConnectionParameters dbConnectionParameters)
        {
            _dbConnectionParameters = dbConnectionParameters;
            IsInitialized = false;
            _connection = SQLiteDatabase.GetConnection(_dbConnectionParameters);
        }

        /// <summary>
        /// Returns true only when all sixteen CreateTableAsync calls complete. Tables are created
        /// in the listed order; if one throws, those before it stay created, IsInitialized stays
        /// false, and the next call starts again from the first.
        /// </summary>
        public async Task<bool> Initialize()
        {
            try
            {
                // Skips the whole table list once setup has succeeded, so only the first
                // successful call does the work.
                if (!IsInitialized)
                {
                    try
                    {
                        await _connection.CreateTableAsync<Prospect>();
                        await _connection.CreateTableAsync<Titles>();
                        await _connection.CreateTableAsync<States>();
                        await _connection.CreateTableAsync<Countries>();
                        await _connection.CreateTableAsync<MotorProduct>();
                        await _connection.CreateTableAsync<MotorRiders>();
                        await _connection.CreateTableAsync<ProductPlan>();
                        await _connection.CreateTableAsync<Agent>();
                        await _connection.CreateTableAsync<Documents>();
                        await _connection.CreateTableAsync<SaveBookingDetails>();
                        await _connection.CreateTableAsync<SyncDate>();
                        await _connection.CreateTableAsync<Branches>();
                        await _connection.CreateTableAsync<GenBizBranch>();
                        await _connection.CreateTableAsync<TravelProduct>();
                        await _connection.CreateTableAsync<ExtraTravellers>();
                        await _connection.CreateTableAsync<EmarketingStatus>();
                        IsInitialized = true;
                    }
                    catch (System.Exception ex)
                    {
                        // The failure is swallowed here, so the caller learns of it only through
                        // the false return value.
                        string exe = ex.Message.ToString();
                    }
                }
            }
            catch (System.Exception ex)
            {
                string exe = ex.Message.ToString();
                IsInitialized = false;
            }
            return IsInitialized;
        }

    }
}
