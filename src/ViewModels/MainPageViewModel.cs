/*
 * Backs a page with no bindable state or commands.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class MainPageViewModel : BindableBase
    {
    }
}
