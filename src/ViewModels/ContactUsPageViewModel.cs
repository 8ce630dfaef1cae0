/*
 * Holds no state or commands; it only inherits BindableBase's property-change notification.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class ContactUsPageViewModel : BindableBase
    {
    }
}
