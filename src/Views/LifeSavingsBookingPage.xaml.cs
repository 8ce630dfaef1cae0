/*
 * Recalculates a life-savings booking's premiums whenever the contribution entry loses focus,
 * reading and writing the page's bound view model. Monthly contributions below 2000 trigger an
 * alert and a reset, then annual premium, life cover and total premium follow from the
 * contribution.
 */
using PrideRel.Models;
using PrideRel.Services;
using PrideRel.ViewModels;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LifeSavingsBookingPage : ContentPage
    {
        LifeSavingsBookingPageViewModel viewmodel = null;
        public LifeSavingsBookingPage()
        {
            InitializeComponent();
        }

        private async void ContributonEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // The view model is re-read from BindingContext on every unfocus, so the field always
            // reflects the current binding.
            viewmodel = (LifeSavingsBookingPageViewModel)BindingContext;
            if (!string.IsNullOrEmpty(contributonEntry.Text))
            {
                if (viewmodel.PaymentFrequency.Contains("Monthly"))
                {
                    if (viewmodel.Contribution < 2000.00M)
                    {
                        await DisplayAlert("Error", "Value entered does not match the required value for the payment frequency selected", "Ok");
                        // After this reset, the lines below compute annual premium and life cover
                        // as zero.
                        viewmodel.Contribution = 0.00M;
                        contributonEntry.BackgroundColor = Color.Red;
                    }
                    else { contributonEntry.BackgroundColor = Color.Transparent; }
                    // E.g. 2000 monthly gives 24000 annually and 120000 cover.
                    viewmodel.AnnualPremium = (decimal)(viewmodel.Contribution * 12);
                    viewmodel.LifeCoverValue = (decimal)(viewmodel.AnnualPremium * 5);
                }
                else
                {
                    contributonEntry.BackgroundColor = Color.Transparent;
                    // Non-monthly contributions are doubled, e.g. 5000 gives 10000 and 50000
                    // cover.
                    viewmodel.AnnualPremium = (decimal)(viewmodel.Contribution * 2);
                    viewmodel.LifeCoverValue = (decimal)(viewmodel.AnnualPremium * 5);
                }
            }
            // Runs even for an empty entry, reusing whatever AnnualPremium last held.
            viewmodel.TotalPremium = viewmodel.AnnualPremium * (decimal)viewmodel.SelectedPolicyDuration;
        }
    }
}
