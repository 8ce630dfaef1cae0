/*
 * Page code-behind that only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace PrideRel.Views
{
	public partial class MyProfilePage : ContentPage
	{
		public MyProfilePage()
		{
			// Builds the XAML controls, so run it before using them.
			InitializeComponent();
		}
	}
}
