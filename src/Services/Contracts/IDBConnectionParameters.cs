namespace PrideRel.Services.Contracts
{
    /// <summary>
    /// Where the local database file lives; the platform's initializer supplies it.
    /// </summary>
    public interface IDBConnectionParameters
    {
        string FilePath { get; }
    }
}
