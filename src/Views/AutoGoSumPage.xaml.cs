/*
 * Xamarin.Forms page whose whole layout is defined in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AutoGoSumPage : ContentPage
	{
		public AutoGoSumPage ()
		{
			// Builds the controls declared in that XAML.
			InitializeComponent ();
		}
	}
}
