/*
 * Code-behind for the terms page: it hides the navigation bar and, on iOS only, pads topBar 30
 * units from the top and sets its height to 60.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TermsPage : ContentPage
	{
		public TermsPage ()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);

            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
	}
}
