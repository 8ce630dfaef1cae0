/*
 * Code-behind for the contact page. It keeps the injected navigation and user profile services
 * and, on iOS only, adds 30 units of top padding to topBar with a 60-unit height.
 */
using PrideRel.Core.Services;
using PrideRel.Core.Utils;
using Prism.Navigation;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactUsPage : ContentPage
	{
        private readonly INavigationService _navigationService;
        private readonly IUserProfileServices _userProfileServices;

        public ContactUsPage (INavigationService navigationService, IUserProfileServices userProfileServices)
		{
			InitializeComponent ();
            _navigationService = navigationService;
            _userProfileServices = userProfileServices;
            // This needs InitializeComponent to have run first, since topBar is defined in the
            // XAML.
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
	}
}
