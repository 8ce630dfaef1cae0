namespace PrideRel.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class AdvisorCommissionPage : ContentPage
    {
        public AdvisorCommissionPage()
        {
            // Builds the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
