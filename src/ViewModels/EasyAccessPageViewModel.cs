/*
 * No state or commands of its own; only BindableBase's change notification.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class EasyAccessPageViewModel : BindableBase
    {
    }
}
