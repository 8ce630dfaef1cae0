/*
 * Declares no members of its own, so it offers only what BindableBase provides.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class Travelcare360PageViewModel : BindableBase
    {
    }
}
