using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LifeSavingsBookingPage : ContentPage
    {
        /// <summary>
        /// Code-behind stays empty; all layout and elements come from the compiled XAML.
        /// </summary>
        public LifeSavingsBookingPage()
        {
            // Must run first: builds the XAML tree, so named elements are null before it.
            InitializeComponent();
        }
    }
}
