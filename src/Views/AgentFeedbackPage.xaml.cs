/*
 * Code-behind for a Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Mvvm;

using PrideRel.Behaviors;
using PrideRel.Controls;
using PrideRel.Extensions;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentFeedbackPage : ContentPage
    {
        public AgentFeedbackPage()
        {
            // Builds the controls declared in the page's XAML, so named elements are usable only
            // after this call.
            InitializeComponent();
        }
    }
}
