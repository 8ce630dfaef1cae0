/*
 * Code-behind for a login page whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            // Builds the page's controls from its XAML markup.
            InitializeComponent();
        }
    }
}
