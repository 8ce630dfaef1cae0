/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its build-time-compiled
 * XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatingPage : ContentPage
    {
        public RatingPage()
        {
            // Builds the XAML-defined content; named elements are null until this runs.
            InitializeComponent();   
        }
    }
}
