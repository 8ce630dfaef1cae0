/*
 * Code-behind for the login page: it keeps the navigation service, hides the navigation bar, and
 * applies the iOS top-bar padding.
 */
using System.Net.Http;
using PrideRel.Constants;
using Prism.Navigation;
using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class LoginPage : ContentPage
    {
        private readonly INavigationService _navigationService;

        public LoginPage(INavigationService navigationService)
        {
            InitializeComponent();
            _navigationService = navigationService;
            NavigationPage.SetHasNavigationBar(this, false);
            // The error label starts hidden, so it only shows once something else makes it
            // visible.
            errorMessageLabel.IsVisible = false;
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
    }
}
