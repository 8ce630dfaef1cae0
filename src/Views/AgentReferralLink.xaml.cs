/*
 * Code-behind for a Xamarin.Forms page whose constructor just builds the page's compiled XAML
 * layout.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentReferralLink : ContentPage
    {
        public AgentReferralLink()
        {
            // Creates the XAML-declared controls, so it must run before any code touches them.
            InitializeComponent();
        }
    }
}
