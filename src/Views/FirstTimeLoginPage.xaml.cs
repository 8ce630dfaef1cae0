/*
 * Xamarin.Forms page whose layout is defined in companion XAML.
 */
using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class FirstTimeLoginPage : ContentPage
    {
        public FirstTimeLoginPage()
        {
            // Loads the XAML-declared controls before the page is used.
            InitializeComponent();
        }
    }
}
