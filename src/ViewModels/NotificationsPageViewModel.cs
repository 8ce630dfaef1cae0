/*
 * Bindable view model with no properties or commands; it gives its page an empty binding context.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class NotificationsPageViewModel : BindableBase
    {
    }
}
