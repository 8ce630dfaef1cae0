/*
 * Code-behind for the FNA preview menu: it hides the navigation bar and, on iOS only, pads topBar
 * 30 units from the top with a 60-unit height.
 */
using PrideRel.Constants;
using PrideRel.Extensions;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FNAPreviewMenuPage : ContentPage
	{
		public FNAPreviewMenuPage ()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);

            // topBar comes from the XAML, so this must follow InitializeComponent.
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
	}
}
