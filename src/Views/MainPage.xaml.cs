/*
 * Code-behind for the main page. It loads the XAML and keeps the injected navigation service, with
 * no platform-specific layout changes.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : ContentPage
	{
        private readonly INavigationService _navigationService;

        public MainPage (INavigationService navigationService)
		{
			InitializeComponent ();
            _navigationService = navigationService;
        }                                               
	}
}
