/*
 * Bare view model for the FNA preview page, with no properties.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class FNAPreviewPageViewModel : BindableBase
    {
    }
}
