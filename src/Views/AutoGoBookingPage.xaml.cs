/*
 * Checks a chassis number when its entry loses focus. A value of 16 or 17 allowed characters
 * clears the entry's background. Any other non-empty value shows an alert, empties the bound view
 * model's ChassisNumber and turns the entry red.
 */
using System;
using System.Text.RegularExpressions;
using PrideRel.Controls;
using PrideRel.Models;
using PrideRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlFilePath("Views\\AutoGoBookingPage.xaml")]
    public partial class AutoGoBookingPage : ContentPage
    {
        AutoGoBookingPageViewModel viewModel = null;
        // The page is built in code (the .2 piece), which sets these.
        AutoGoBookingPage autoFormPage;
        CustomEntry chassisEntry;
        StackLayout stackLayoutA;
        Label fileLabel;
        Label labelDelete;
        /// <summary>
        /// Allows digits and Latin letters except I, O and Q, in either case, 16 to 17 characters
        /// long, anchored at both ends; "ABC O…" with any O fails.
        /// </summary>
        private string ChassisValidation = "^[a-hA-Hj-nJ-Npr-zPR-Z0-9]{16,17}$";

        public AutoGoBookingPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The binding context is read on every call, so a context replaced after construction is
        /// still used.
        /// </summary>
        async void CustomEntry_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            viewModel = (AutoGoBookingPageViewModel)this.BindingContext;
            // Empty or null text skips every check and leaves the background colour unchanged.
            if (!string.IsNullOrEmpty(chassisEntry.Text))
            {
                if (chassisEntry.Text.Trim().Length == 17 && Regex.IsMatch(chassisEntry.Text, ChassisValidation))
                {
                    chassisEntry.BackgroundColor = Color.Transparent;
                }
                else if (chassisEntry.Text.Trim().Length == 16 && Regex.IsMatch(chassisEntry.Text, ChassisValidation))
                {
                    chassisEntry.BackgroundColor = Color.Transparent;
                }
                else
                {
                    // The alert is awaited before the value is cleared, so the entry stays red
                    // only after the user dismisses it.
                    await this.DisplayAlert("Error", "Chassis number invalid", "Ok");
                    viewModel.ChassisNumber = string.Empty;
                    chassisEntry.BackgroundColor = Color.Red;
                }
            }
        }
    }
}
