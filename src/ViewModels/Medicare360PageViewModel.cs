/*
 * Backs the Medicare360 page; it holds no state or commands.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class Medicare360PageViewModel : BindableBase
    {
    }
}
