/*
 * Code-behind for the main software page. It hides the navigation bar, binds displayOptionsBox to
 * the injected view model, and applies the iOS top-bar padding.
 */
using PrideRel.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SoftwareMainPage : ContentPage
	{ 
        private readonly INavigationService _navigationService;

        public SoftwareMainPage (INavigationService navigationService, ViewModels.SoftwareMainPageViewModel viewModel)
		{            
            _navigationService = navigationService;
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);
            // Only displayOptionsBox gets this view model as its BindingContext, so its bindings
            // resolve against the instance passed to the constructor.
            displayOptionsBox.BindingContext = viewModel;            
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
    }
}
