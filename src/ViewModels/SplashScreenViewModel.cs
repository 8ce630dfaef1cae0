/*
 * An empty view model that gives its page a BindableBase context with no state.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class SplashScreenViewModel : BindableBase
    {
    }
}
