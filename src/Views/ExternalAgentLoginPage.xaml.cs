/*
 * Code-behind for a Xamarin.Forms page whose constructor builds its content from compiled XAML.
 */
using PrideRel.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExternalAgentLoginPage : ContentPage
    {
        public ExternalAgentLoginPage()
        {
            // Generated from the XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
