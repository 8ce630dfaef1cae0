// Stand-in for Prism (Prism.Forms), written from the app's calls: the registration and resolution
// sides of the container (implemented on Unity by Prism.Unity.UnityContainerExtension).
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;
        void RegisterInstance<T>(T instance);
        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        /// <summary>Registers a page under <paramref name="name"/> (default: the type's name).</summary>
        void RegisterForNavigation<TView>(string name = null);

        /// <summary>Also pairs the view model with the view for ViewModelLocator.</summary>
        void RegisterForNavigation<TView, TViewModel>(string name = null);
    }

    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public static class ContainerProviderExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }
}
