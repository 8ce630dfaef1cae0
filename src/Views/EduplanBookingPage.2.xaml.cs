using PrideRel.Helpers;
using PrideRel.Models;
using PrideRel.ViewModels;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    public partial class EduplanBookingPage : ContentPage
    {
    }
}
