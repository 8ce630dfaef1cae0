/*
 * Code-behind for the vehicle summary page; the constructor only loads its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleSummaryPage : ContentPage
    {
        public VehicleSummaryPage()
        {
            InitializeComponent();
        }
    }
}
