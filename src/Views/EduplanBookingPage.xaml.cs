/*
 * Checks a contribution typed on the booking page and derives premiums and life cover from it,
 * writing each result back to the page's bound view model. When the contribution field loses
 * focus, the amount is compared with a minimum for the chosen payment frequency. It is then scaled
 * to a yearly premium, multiplied by five for cover and by the policy duration for the total. A
 * second handler caps the cover. Both handlers take the view model from BindingContext, so it must
 * be set before either runs.
 */
using System;
using System.Linq;
using PrideRel.Services;
using PrideRel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EduplanBookingPage : ContentPage
    {
        /// <summary>
        /// Refreshed from BindingContext at the start of each handler rather than held from
        /// construction.
        /// </summary>
        EduplanBookingPageViewModel viewmodel = null;
        public EduplanBookingPage()
        {
            InitializeComponent();
        }

        async void ContributonEntry_Unfocused(object sender, FocusEventArgs e)
        {
            viewmodel = (EduplanBookingPageViewModel)this.BindingContext;
            // Empty text leaves every derived value as it was, including the total premium.
            if(!String.IsNullOrEmpty(contributonEntry.Text))
            {
                // Each minimum works out to 60,000 a year: 5,000 monthly, 15,000 quarterly and
                // 30,000 half-yearly all reach it.
                if (viewmodel.PaymentFrequency.Contains("Annual"))
                {
                    if (viewmodel.Contribution < 60000)
                    {
                        await DisplayAlert("Error", "Value entered does not match the required value for the payment frequency selected", "Ok");
                        // Execution falls through after the reset, so the annual premium, cover
                        // and total below also become zero.
                        viewmodel.Contribution = 0;
                        contributonEntry.BackgroundColor = Color.Red;
                    }
                    else
                        contributonEntry.BackgroundColor = Color.Transparent;
                    viewmodel.AnnualPremium = viewmodel.Contribution;
                    viewmodel.LifeCoverValue = viewmodel.AnnualPremium * 5;
                }
                else if (viewmodel.PaymentFrequency.Contains("Monthly"))
                {
                    if (viewmodel.Contribution < 5000)
                    {
                        await DisplayAlert("Error", "Value entered does not match the required value for the payment frequency selected", "Ok");
                        viewmodel.Contribution = 0;
                        contributonEntry.BackgroundColor = Color.Red;
                    }
                    else
                        contributonEntry.BackgroundColor = Color.Transparent;
                    // Example: 5,000 a month gives 60,000 a year and 300,000 cover.
                    viewmodel.AnnualPremium = viewmodel.Contribution * 12;
                    viewmodel.LifeCoverValue = viewmodel.AnnualPremium * 5;
                }
                else if (viewmodel.PaymentFrequency.Contains("Quarterly"))
                {
                    if (viewmodel.Contribution < 15000)
                    {
                        await DisplayAlert("Error", "Value entered does not match the required value for the payment frequency selected", "Ok");
                        viewmodel.Contribution = 0;
                        contributonEntry.BackgroundColor = Color.Red;
                    }
                    else
                        contributonEntry.BackgroundColor = Color.Transparent;
                    viewmodel.AnnualPremium = viewmodel.Contribution * 4;
                    viewmodel.LifeCoverValue = viewmodel.AnnualPremium * 5;
                }
                else if (viewmodel.PaymentFrequency.Contains("Half yearly"))
                {
                    if (viewmodel.Contribution < 30000)
                    {
                        await DisplayAlert("Error", "Value entered does not match the required value for the payment frequency selected", "Ok");
                        viewmodel.Contribution = 0;
                        contributonEntry.BackgroundColor = Color.Red;
                    }
                    else
                        contributonEntry.BackgroundColor = Color.Transparent;
                    viewmodel.AnnualPremium = viewmodel.Contribution * 2;
                    viewmodel.LifeCoverValue = viewmodel.AnnualPremium * 5;
                }
                // Runs after whichever branch was taken; if the frequency matches none of the
                // four, the earlier annual premium is reused. Example: 60,000 a year over a
                // duration of 10 gives 600,000.
                viewmodel.TotalPremium = viewmodel.AnnualPremium * (decimal)viewmodel.SelectedPolicyDuration;
            }
        }

        async void Label_Unfocused(object sender, FocusEventArgs e)
        {
            // Takes the page's view model as the contribution handler does, so the check runs in
            // either order. Example: 1,000,000 a month is 12,000,000 a year and 60,000,000 cover,
            // which is reset to 0 here.
            viewmodel = (EduplanBookingPageViewModel)this.BindingContext;
            if(viewmodel.LifeCoverValue > 50000000)
            {
                await DisplayAlert("Error", "Life cover value can not be more than 50million naira", "Ok");
                // Only the cover is reset; the contribution and premiums keep their computed
                // values.
                viewmodel.LifeCoverValue = 0;
            }
        }
    }
}
