using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;

namespace PrideRel.Views
{
    public partial class LifeSavingsBookingPage : ContentPage
    {
    }
}
