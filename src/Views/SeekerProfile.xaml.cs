/*
 * Code-behind for a page whose layout is defined in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeekerProfile : ContentPage
    {
        public SeekerProfile()
        {
            // Builds the XAML controls; named elements are null until this runs.
            InitializeComponent();
        }
	}
}
