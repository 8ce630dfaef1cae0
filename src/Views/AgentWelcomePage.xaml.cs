/*
 * Code-behind for a Xamarin.Forms content page whose constructor only loads its compiled XAML
 * layout.
 */
using PrideRel.Extensions;
using PrideRel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgentWelcomePage : ContentPage
    {
        public AgentWelcomePage()
        {
            // Must run before any code uses XAML-named elements, since they are assigned here.
            InitializeComponent();
        }

    }
}
