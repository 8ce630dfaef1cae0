/*
 * Code-behind for a XAML page, compiled at build time, that only loads its declared markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ErranderEditProfilePage : ContentPage
    {
        public ErranderEditProfilePage()
        {
            // Builds the controls declared in XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
