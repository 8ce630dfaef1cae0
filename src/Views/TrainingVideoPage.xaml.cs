/*
 * Xamarin.Forms page whose content is defined entirely in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrainingVideoPage : ContentPage
    {
        public TrainingVideoPage()
        {
            // Builds the XAML-declared controls, so no named element is usable before this call.
            InitializeComponent();
        }
    }
}
