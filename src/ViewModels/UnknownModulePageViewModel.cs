/*
 * A view model with an empty body, adding nothing beyond BindableBase's change notification.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class UnknownModulePageViewModel : BindableBase
    {
    }
}
