/*
 * Partial Xamarin.Forms page whose constructor builds the layout declared in its XAML.
 */
using System.Timers;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;


namespace PrideRel.Views
{
    public partial class ProspectRegistrationPage : ContentPage
    {
        // Set by InitializeComponent: the product preference section.
        private StackLayout stackLayoutA;

        public ProspectRegistrationPage()
        {
            // Named elements such as stackLayoutA stay null until this call returns, so any code
            // using them must come after it.
            InitializeComponent();
        }
    }
}
