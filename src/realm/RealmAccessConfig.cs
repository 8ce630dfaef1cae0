using System.Linq;
using PrideRel.Services.Contracts;
using Prism.Ioc;
using Prism.Unity;
using Xamarin.Forms;

namespace PrideRel.realm
{
    public static class RealmAccessConfig
    {
        /// <summary>
        /// Drops every table of the local database and creates it again empty.
        /// </summary>
        public static void DropTestDatabase()
        {
            var connection = ((PrismApplication)Application.Current).Container.Resolve<IRepositoryManager>().Connection;
            foreach (var mapping in connection.TableMappings.ToList())
            {
                connection.DropTableAsync(mapping).Wait();
                connection.CreateTableAsync(mapping.MappedType).Wait();
            }
        }
    }
}
