/*
 * Tabbed registration page whose tabs and layout come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RegistrationPage : TabbedPage
	{
		public RegistrationPage()
		{
			InitializeComponent();
		}
	}
}
