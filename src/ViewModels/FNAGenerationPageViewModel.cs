/*
 * Bare view model for the FNA generation page, with no properties.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class FNAGenerationPageViewModel : BindableBase
    {
    }
}
