using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegistrationPage : TabbedPage
    {
		public RegistrationPage ()
		{
			// Creates the XAML-declared tabs; Children stay empty until this runs.
			InitializeComponent ();
        }
	}
}
