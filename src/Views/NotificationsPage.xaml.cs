/*
 * Code-behind for the notifications page. It loads the XAML and keeps the injected navigation and
 * user profile services, with no iOS top-bar adjustment.
 */
using PrideRel.Core.Services;
using PrideRel.Core.Utils;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationsPage : ContentPage
	{
        private readonly INavigationService _navigationService;
        private readonly IUserProfileServices _userProfileServices;

        public NotificationsPage (INavigationService navigationService, IUserProfileServices userProfileServices)
		{
			InitializeComponent ();
            _navigationService = navigationService;
            _userProfileServices = userProfileServices;
        }
	}
}
