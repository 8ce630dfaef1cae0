/*
 * Bare view model for the help page, with no properties.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class HelpPageViewModel : BindableBase
    {
    }
}
