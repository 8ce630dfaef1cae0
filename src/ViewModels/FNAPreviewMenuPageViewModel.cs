/*
 * Bare view model for the FNA preview menu, with no properties.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class FNAPreviewMenuPageViewModel : BindableBase
    {
    }
}
