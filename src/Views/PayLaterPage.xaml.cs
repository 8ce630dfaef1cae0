/*
 * Xamarin.Forms page whose constructor only loads the layout declared in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PayLaterPage : ContentPage
    {
        public PayLaterPage()
        {
            // Creates the XAML-declared controls; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
