using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelDetailsPage : ContentPage

	{
		public TravelDetailsPage ()
		{
			// Builds the XAML tree; Prism autowiring in the XAML supplies the view model.
			InitializeComponent ();
		}
	}
}
