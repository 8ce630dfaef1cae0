using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRel.Classes;
using PrideRel.Controllers;
using static PrideRel.Controllers.GvarExceptionController;
using PrideRel.Services;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamManagerCommissionPage : ContentPage
    {
        public TeamManagerCommissionPage()
        {
            // Builds the XAML-defined layout; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
