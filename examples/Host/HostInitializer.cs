using System.IO;
using PrideRel.Services.Contracts;
using Prism;
using Prism.Ioc;

namespace PrideRel.Host
{
    /// <summary>What the platform registers before the app's own types: the local database file in the data folder.</summary>
    public class HostInitializer : IPlatformInitializer, IDBConnectionParameters
    {
        public HostInitializer(string dataFolder) => FilePath = Path.Combine(dataFolder, "PrideRel.db3");

        public string FilePath { get; }

        public void RegisterTypes(IContainerRegistry containerRegistry) =>
            containerRegistry.RegisterInstance<IDBConnectionParameters>(this);
    }
}
