using System;
using PrideRel.Core.Utils;
using Prism.Mvvm;
using Prism.Navigation;

namespace PrideRel.ViewModels
{
    /// <summary>
    /// The first page: sends the user on to where the saved sign-in state leads.
    /// </summary>
    public class LoadingPageViewModel : BindableBase, INavigationAware
    {
        private readonly INavigationService _navigationService;

        public LoadingPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!AppSettings.IsLoggedIn)
            {
                await _navigationService.NavigateAsync("/NavigationPage/LoginPage");
            }
        }
    }
}
