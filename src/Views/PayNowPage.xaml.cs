using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class PayNowPage : ContentPage
    {
        public PayNowPage()
        {
            // Loads the controls declared in the page's paired XAML markup.
            InitializeComponent();
        }
    }
}
