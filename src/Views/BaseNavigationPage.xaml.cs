/*
 * Xamarin.Forms page code-behind whose constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseNavigationPage : ContentPage
    {
        public BaseNavigationPage()
        {
            // Creates the XAML-declared controls; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
