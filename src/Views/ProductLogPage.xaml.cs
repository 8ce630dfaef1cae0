/*
 * Xamarin.Forms page code-behind; its XAML layout is compiled at build time.
 */
using Xamarin.Forms;

namespace PrideRel.Views
{
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ProductLogPage : ContentPage
    {
        public ProductLogPage()
        {
            // Loads the XAML-defined layout into this page.
            InitializeComponent();
        }
    }
}
