using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamManagerCommissionPage : ContentPage
    {
        /// <summary>
        /// Takes no arguments; the view model is attached by Prism's autowiring declared in the
        /// XAML.
        /// </summary>
        public TeamManagerCommissionPage()
        {
            // Builds the XAML layout, including the year and month pickers.
            InitializeComponent();         
        }
    }
}
