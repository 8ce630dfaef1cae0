/*
 * Holds no state or commands; it only inherits BindableBase's change notification.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class BenefitsCalculatorPageViewModel : BindableBase
    {
    }
}
