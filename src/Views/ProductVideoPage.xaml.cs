/*
 * Code-behind for a page whose whole layout and content come from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{	
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ProductVideoPage : ContentPage
	{
		public ProductVideoPage ()
		{
			InitializeComponent ();
		}
	}
}
