/*
 * Builds a new async SQLite connection for the file path in the given parameters. DateTime values
 * are stored as text rather than as ticks.
 */
using PrideRel.Services.Contracts;
using SQLite;
using System;

namespace PrideRel.Services.Concretes.Managers
{

    public class SQLiteDatabase
    {
        public static SQLiteAsyncConnection GetConnection(IDBConnectionParameters dbConnectionParameters)
        {
            SQLiteConnectionString sqlLiteConnectionString = null;
            
            try
            {
                // storeDateTimeAsTicks false makes sqlite-net write DateTime values as text
                // strings instead of tick counts.
                sqlLiteConnectionString = new SQLiteConnectionString(dbConnectionParameters.FilePath, storeDateTimeAsTicks: false);
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
                // Rethrown, so a bad connection string still fails the caller instead of yielding
                // a connection built from null.
                throw;
            }
            SQLiteAsyncConnection sqLiteAsyncConnection = new SQLiteAsyncConnection(sqlLiteConnectionString);

            return sqLiteAsyncConnection;
        }
    }
}
