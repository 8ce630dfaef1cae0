using PrideRel.Helpers;
using PrideRel.Models;
using PrideRel.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EduplanBookingPage : ContentPage
    {
        public EduplanBookingPage()
        {
            // Builds the XAML tree; the contributonEntry field stays null until this call returns.
            InitializeComponent();
        }
    }
}
