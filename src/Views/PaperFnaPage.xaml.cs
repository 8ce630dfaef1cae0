/*
 * Code-behind for a Xamarin.Forms page; the constructor loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaperFnaPage : ContentPage
	{
		public PaperFnaPage()
		{
			InitializeComponent();
		}
	}
}
