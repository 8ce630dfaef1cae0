using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class AdvisorCommissionPage : ContentPage
    {
        /// <summary>
        /// View model comes from Prism autowiring in the XAML, not here.
        /// </summary>
        public AdvisorCommissionPage()
        {
            // Builds the XAML tree; the page is empty without it.
            InitializeComponent();
        }
    }
}
