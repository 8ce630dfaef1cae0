/*
 * Backs the modules page with no state or commands of its own.
 */
using Prism.Mvvm;

namespace PrideRel.ViewModels
{
    public class ModulesPageViewModel : BindableBase
    {
    }
}
