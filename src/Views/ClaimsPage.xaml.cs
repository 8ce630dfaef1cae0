/*
 * Code-behind for the claims page. It stores the injected navigation and user profile services
 * and, on iOS only, pads topBar and sets its height to 60.
 */
using PrideRel.Core.Services;
using PrideRel.Core.Utils;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClaimsPage : ContentPage
	{
        private readonly INavigationService _navigationService;
        private readonly IUserProfileServices _userProfileServices;


        public ClaimsPage (INavigationService navigationService, IUserProfileServices userProfileServices)
		{
			InitializeComponent ();
            _navigationService = navigationService;
            _userProfileServices = userProfileServices;

            // topBar is created from the XAML, so this runs after InitializeComponent. Other
            // platforms keep the XAML values.
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
	}
}
