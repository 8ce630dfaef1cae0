/*
 * An empty Prism bindable view model with no properties or commands.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class AboutPageViewModel : BindableBase
    {
    }
}
