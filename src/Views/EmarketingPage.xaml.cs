/*
 * Code-behind for a Xamarin.Forms page that only loads its XAML-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    public partial class EmarketingPage : ContentPage
    {
        public EmarketingPage()
        {
            // Builds the XAML elements; named elements are null before this call.
            InitializeComponent();
        }
    }
}
