/*
 * Code-behind for the about page: it hides the navigation bar, keeps the injected navigation
 * service, and adjusts topBar on iOS.
 */
using PrideRel.Extensions;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AboutPage : ContentPage
	{
        private readonly INavigationService _navigationService;

        public AboutPage (INavigationService navigationService)
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);
            _navigationService = navigationService;

            // topBar comes from the XAML, so this must follow InitializeComponent. Other platforms
            // keep its XAML padding and height.
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
	}
}
