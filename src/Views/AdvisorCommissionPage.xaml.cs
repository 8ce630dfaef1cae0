/*
 * Xamarin.Forms page with no logic of its own; the constructor only loads the layout defined in
 * XAML.
 */
namespace PrideRel.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class AdvisorCommissionPage : ContentPage
    {
        public AdvisorCommissionPage()
        {
            InitializeComponent();
        }
    }
}
