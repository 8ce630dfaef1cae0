using System.IO;
using PrideRel.Services.Contracts;
using Prism.Ioc;
using Prism.Unity;
using Xamarin.Forms;

namespace PrideRel.realm
{
    public static class RealmAccessConfig
    {
        /// <summary>
        /// Deletes the local database file.
        /// </summary>
        public static void DropTestDatabase()
        {
            var parameters = ((PrismApplication)Application.Current).Container.Resolve<IDBConnectionParameters>();
            if (File.Exists(parameters.FilePath))
            {
                File.Delete(parameters.FilePath);
            }
        }
    }
}
