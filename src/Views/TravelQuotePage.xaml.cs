/*
 * Code-behind for a Xamarin.Forms page: when the duration or date entry loses focus, it runs the
 * bound view model's ExecuteChangeDateCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PrideRel.Controls;
using PrideRel.ViewModels;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelQuotePage : ContentPage
    {
        public TravelQuotePage()
        {
            InitializeComponent();

        }
        TravelQuotePageViewModel viewModel = null;
        private void EntryDuration_Unfocused(object sender, FocusEventArgs e)
        {
            // BindingContext is read again on each unfocus, so it uses whichever context is
            // current. A context of another type throws InvalidCastException.
            viewModel = (TravelQuotePageViewModel)BindingContext;
            viewModel.ExecuteChangeDateCommand();
        }

        private void EntryDate_Unfocused(object sender, FocusEventArgs e)
        {
            viewModel = (TravelQuotePageViewModel)BindingContext;
            viewModel.ExecuteChangeDateCommand();
        }
    }
}
