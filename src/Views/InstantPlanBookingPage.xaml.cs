/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstantPlanBookingPage : ContentPage
    {

        public InstantPlanBookingPage()
        {
            // Builds the XAML-declared controls; named elements exist only after this call.
            InitializeComponent();
        }

}
}
