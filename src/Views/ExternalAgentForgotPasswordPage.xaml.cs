/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in compiled XAML.
 */
using PrideRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExternalAgentForgotPasswordPage : ContentPage
    {
        public ExternalAgentForgotPasswordPage()
        {
            // Builds the XAML-declared controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
