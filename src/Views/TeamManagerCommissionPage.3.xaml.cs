using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamManagerCommissionPage : ContentPage
    {
        public TeamManagerCommissionPage()
        {
            // Builds the XAML layout; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
