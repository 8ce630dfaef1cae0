using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    public partial class LifeProductSummaryPage : ContentPage
    {
        public LifeProductSummaryPage()
        {
            // Builds the markup layout; named controls stay null until this runs.
            InitializeComponent();
        }
    }
}
