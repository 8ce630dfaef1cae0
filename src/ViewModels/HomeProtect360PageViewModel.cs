/*
 * Bare view model for the HomeProtect360 page, with no properties.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class HomeProtect360PageViewModel : BindableBase
    {
    }
}
