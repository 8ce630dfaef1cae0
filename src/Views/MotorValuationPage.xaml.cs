/*
 * Code-behind for a Xamarin.Forms page: a tap hands the file name shown in fileLabel to the bound
 * view model's delete command.
 */
using PrideRel.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MotorValuationPage : ContentPage
    {
        MotorValuationPageViewModel viewModel = null;
        public MotorValuationPage()
        {
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            // The view model is read from BindingContext on each tap, which must already hold a
            // MotorValuationPageViewModel.
            viewModel = (MotorValuationPageViewModel)BindingContext;
            viewModel.ExecuteFileDeleteCommand(fileLabel.Text);
        }
    }
}
