/*
 * No state or commands of its own; only inherits BindableBase's change notification.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class ClaimsPageViewModel : BindableBase
    {
    }
}
