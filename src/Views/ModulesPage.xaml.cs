/*
 * Code-behind for the modules page. When the user is not logged in, it schedules a redirect to the
 * login page 800 ms after construction.
 */
using System;
using PrideRel.Constants;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using System.Threading.Tasks;
using PrideRel.Core.Services;
using PrideRel.Core.Utils;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModulesPage : ContentPage
    {
        private readonly INavigationService _navigationService;

        public ModulesPage(INavigationService navigationService)
        {
            InitializeComponent();
            _navigationService = navigationService;

            if (AppSettings.IsLoggedIn == false)
            {
                // The delay is not awaited, so the constructor returns at once. The continuation
                // runs on a pool thread, which is why navigation is pushed back onto the main
                // thread.
                Task.Delay(800).ContinueWith((result) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The leading slash makes this an absolute URI, replacing the whole
                        // navigation stack with a NavigationPage holding LoginPage. It passes
                        // login=test as a navigation parameter.
                        await _navigationService.NavigateAsync("/NavigationPage/LoginPage?login=test");
                    });
                });
            }
        }       
    }
}
