/*
 * Shows the Seeker object passed under the "Seeker" navigation key.
 */
using PrideRel.Models;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>Shows the signed-in seeker's account.</summary>
    public class SeekerProfileViewModel : BindableBase, INavigationAware
    {
        private Seeker _seeker;

        public Seeker Seeker
        {
            get => _seeker;
            set => SetProperty(ref _seeker, value);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // The as cast gives null when the value is not a Seeker, which leaves the page empty
            // instead of throwing.
            Seeker = parameters["Seeker"] as Seeker;
        }
    }
}
