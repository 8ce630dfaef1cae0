// Stand-in for Prism (Prism.Unity), written from the app's calls: the application base that builds
// the container, registers Prism's services, lets the platform and the app register theirs, and
// then calls OnInitialized.
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Unity;
using Xamarin.Forms;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            var container = new UnityContainerExtension();
            Container = container;

            container.RegisterInstance<IContainerProvider>(container);
            container.RegisterInstance<IContainerRegistry>(container);
            container.Instance.RegisterFactory<INavigationService>(_ => new NavigationService(container));
            container.Instance.RegisterSingleton<IPageDialogService, PageDialogService>();

            // Not tied to a page: works from MainPage.
            NavigationService = container.Resolve<INavigationService>();

            initializer?.RegisterTypes(container);
            RegisterTypes(container);
            OnInitialized();
        }

        public IContainerProvider Container { get; }

        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
