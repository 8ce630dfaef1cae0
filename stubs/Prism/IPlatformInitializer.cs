// Stand-in for Prism (Prism.Forms), written from the app's calls: the hook a platform uses to add
// its own registrations before the app's RegisterTypes runs.
using Prism.Ioc;

namespace Prism
{
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainerRegistry containerRegistry);
    }
}
