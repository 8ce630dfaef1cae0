/*
 * Code-behind for a Xamarin.Forms page whose content is defined in XAML.
 */
using Prism.Navigation;
using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class GeneralLogPage : ContentPage
    {
        public GeneralLogPage()
        {
            // Loads the XAML-declared content; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
