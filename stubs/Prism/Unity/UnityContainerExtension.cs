// Stand-in for Prism (Prism.Unity), written from the app's calls: the container registry and
// provider, handing on to Unity. Pages registered for navigation are named Unity registrations
// (object -> page type); the view model paired with each page is kept for ViewModelLocator.
using System;
using System.Collections.Generic;
using Prism.Ioc;
using Prism.Navigation;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    public class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly Dictionary<Type, Type> _viewModels = new Dictionary<Type, Type>();

        public UnityContainerExtension()
        {
            Instance = new UnityContainer();
            Current = this;
        }

        /// <summary>The container of the latest PrismApplication (read by ViewModelLocator).</summary>
        internal static UnityContainerExtension Current { get; private set; }

        internal IUnityContainer Instance { get; }

        public void Register<TFrom, TTo>() where TTo : TFrom => Instance.RegisterType<TFrom, TTo>();

        public void RegisterInstance<T>(T instance) => Instance.RegisterInstance(instance);

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => Instance.RegisterSingleton<TFrom, TTo>();

        public void RegisterForNavigation<TView>(string name = null)
        {
            // Unity would pick NavigationPage(Page root) and build a blank Page for it; the plain
            // NavigationPage is made empty and gets its root pushed by the navigation service.
            var members = typeof(TView) == typeof(NavigationPage)
                ? new InjectionMember[] { new InjectionConstructor() }
                : new InjectionMember[0];
            Instance.RegisterType(typeof(object), typeof(TView), name ?? typeof(TView).Name, null, members);
        }

        public void RegisterForNavigation<TView, TViewModel>(string name = null)
        {
            RegisterForNavigation<TView>(name);
            _viewModels[typeof(TView)] = typeof(TViewModel);
        }

        public object Resolve(Type type) => Instance.Resolve(type);

        /// <summary>Resolves a type, giving every INavigationService it asks for the one passed.</summary>
        internal object Resolve(Type type, string name, INavigationService navigationService) =>
            Instance.Resolve(type, name, new DependencyOverride(typeof(INavigationService), navigationService));

        internal bool IsRegisteredPage(string name) => Instance.IsRegistered(typeof(object), name);

        internal Type GetViewModelType(Type viewType) =>
            _viewModels.TryGetValue(viewType, out var viewModelType) ? viewModelType : null;
    }
}
