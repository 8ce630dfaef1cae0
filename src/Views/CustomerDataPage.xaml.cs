/*
 * Xamarin.Forms page whose content is declared in its XAML.
 */
using Xamarin.Forms;

namespace PrideRel.Views
{
	public partial class CustomerDataPage : ContentPage
	{
		public CustomerDataPage()
		{
			// Builds the XAML-declared controls before anything uses them.
			InitializeComponent();
		}
	}
}
