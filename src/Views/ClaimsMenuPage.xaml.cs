/*
 * Code-behind for the claims menu: it stores the injected navigation and user profile services,
 * applies the iOS top-bar padding, and stops the system back button from leaving the page.
 */
using PrideRel.Core.Services;
using PrideRel.Core.Utils;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClaimsMenuPage : ContentPage
	{
        private readonly INavigationService _navigationService;
        private readonly IUserProfileServices _userProfileServices;

        public ClaimsMenuPage (INavigationService navigationService, IUserProfileServices userProfileServices)
		{
			InitializeComponent ();
            _navigationService = navigationService;
            _userProfileServices = userProfileServices;
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the system back button never pops
        /// this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;           
        }
    }
}
