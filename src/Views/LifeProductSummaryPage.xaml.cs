using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    public partial class LifeProductSummaryPage : ContentPage
    {
    }
}
