/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProspectViewPage : ContentPage
	{		
		public ProspectViewPage ()
		{
			// Builds the XAML-defined content; named elements are unusable before this call.
			InitializeComponent ();
		}
	}
}
