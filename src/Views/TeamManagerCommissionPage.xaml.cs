using Newtonsoft.Json;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRel.Services;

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
            // Builds the XAML-defined layout, including the year and month pickers; named elements
            // stay null until this call runs.
            InitializeComponent();
        }
    }
}
