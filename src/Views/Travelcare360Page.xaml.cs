/*
 * Code-behind for the Travelcare360 page: it loads the XAML and, on iOS, pads topBar at the top
 * with a 60-unit height.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Travelcare360Page : ContentPage
	{
		public Travelcare360Page ()
		{
			InitializeComponent ();
            if (Device.RuntimePlatform == Device.iOS)
            {
                topBar.Padding = new Thickness(0, 30, 0, 0);
                topBar.HeightRequest = 60;
            }
        }
	}
}
