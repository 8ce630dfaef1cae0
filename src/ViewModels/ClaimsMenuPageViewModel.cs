/*
 * Holds no state or commands; only BindableBase's change notification is inherited.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class ClaimsMenuPageViewModel : BindableBase
    {
    }
}
