/*
 * Code-behind for a XAML page; the constructor only loads the compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class TravelQuoteDisplay : ContentPage
	{
		public TravelQuoteDisplay ()
		{
			InitializeComponent ();
	    }
    }
}
