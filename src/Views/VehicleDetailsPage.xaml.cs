/*
 * Code-behind for a vehicle details page that recalculates insurance premium parts and checks a
 * chassis number whenever certain inputs lose focus. Each handler reloads the shared viewModel
 * field from BindingContext before reading or writing it, so the handlers do not depend on the
 * order in which they fire. Rate handlers turn percentage strings into amounts against
 * VehicleValue, store both the number and an "N0" display string, and rebuild TotalPremium from
 * five parts. The picker handler computes the extra third-party property damage charge and folds
 * it into the same total.
 */
using System;
using PrideRel.Models;
using PrideRel.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleDetailsPage : ContentPage
    {
        VehicleDetailsPageViewModel viewModel = null;
        /// <summary>
        /// Anchored pattern of 16 or 17 letters and digits that leaves out I, O and Q in either
        /// case.
        /// </summary>
        string ChassisValidation = "^[a-hA-Hj-nJ-Npr-zPR-Z0-9]{16,17}$";
        

        public VehicleDetailsPage()
        {
            InitializeComponent();
            // documentList exists only after InitializeComponent has built the XAML tree, so the
            // template is assigned afterwards.
            documentList.ItemTemplate = CreateFileItemTemplate();
        }


        private async void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                viewModel = (VehicleDetailsPageViewModel)this.BindingContext;

                if (viewModel.BaseRate != null && viewModel.BaseRate != string.Empty)
                {
                    viewModel.IsBaseRate = true;
                    // The rate is a percentage of the vehicle value: a BaseRate of "3.5" with
                    // VehicleValue 2,000,000 gives 0.035 × 2,000,000 = 70,000, shown as "70,000".
                    viewModel.BaseRateCalculated = (Convert.ToDouble(viewModel.BaseRate) * 0.01) * viewModel.VehicleValue;
                    viewModel.BaseRateBindable = viewModel.BaseRateCalculated.ToString("N0");
                }
                else
                {
                    viewModel.IsBaseRate = false;
                    viewModel.BaseRateCalculated = 0;
                    viewModel.BaseRateBindable = 0.ToString();
                }

                // EBB only counts when the valuation is not user-entered; otherwise its part is
                // zeroed like an empty rate.
                if (viewModel.EBB != null && viewModel.EBB != string.Empty && !viewModel.IsUserValuation)
                {
                    viewModel.IsEBB = true;
                    viewModel.EBBCalculated = (Convert.ToDouble(viewModel.EBB) * 0.01) * viewModel.VehicleValue;
                    viewModel.EBBBindable = viewModel.EBBCalculated.ToString("N0");
                }
                else
                {
                    viewModel.IsEBB = false;
                    viewModel.EBBCalculated = 0;
                    viewModel.EBBBindable = 0.ToString();
                }

                if (viewModel.Flood != null && viewModel.Flood != string.Empty)
                {
                    viewModel.IsFlood = true;
                    viewModel.FloodCalculated = (Convert.ToDouble(viewModel.Flood) * 0.01) * viewModel.VehicleValue;
                    viewModel.FloodBindable = viewModel.FloodCalculated.ToString("N0");
                }
                else
                {
                    viewModel.IsFlood = false;
                    viewModel.FloodCalculated = 0;
                    viewModel.FloodBindable = 0.ToString();
                }

                // Extra TPPD and car tracker are taken as already stored on the view model, so
                // this sum reflects their last computed values.
                viewModel.TotalPremium = viewModel.BaseRateCalculated + viewModel.EBBCalculated + viewModel.FloodCalculated + viewModel.ExtraTPPDCalculated + viewModel.CarTrackerCalculated;
                viewModel.TotalPremiumBindable = viewModel.TotalPremium.ToString("N0");


            }
            catch (Exception ret)
            {
                // A rate that does not parse as a number throws here; parts set before the failure
                // keep their new values and the total is not updated, so the agent is told.
                await DisplayAlert("Error", ret.Message, "Ok");
            }
        }

        private async void CustomEntry_Unfocused(object sender, FocusEventArgs e)
        {
            viewModel = (VehicleDetailsPageViewModel)this.BindingContext;

            // An empty entry is left alone: the background and ConditionsMet keep their previous
            // state.
            if(!string.IsNullOrEmpty(chassisEntry.Text))
            {
                // Length is measured on trimmed text but the anchored pattern runs on the raw
                // text, so surrounding spaces make the match fail.
                if (chassisEntry.Text.Trim().Length == 17 && System.Text.RegularExpressions.Regex.IsMatch(chassisEntry.Text, ChassisValidation))
                {
                    chassisEntry.BackgroundColor = Color.Transparent;
                    return;
                }

                if (chassisEntry.Text.Trim().Length == 16 && System.Text.RegularExpressions.Regex.IsMatch(chassisEntry.Text, ChassisValidation))
                {
                    chassisEntry.BackgroundColor = Color.Transparent;
                    return;
                }

                // Any text that reached this point failed both accepted lengths; the alert is
                // awaited, so the number is cleared and the field turned red only after it is
                // dismissed.
                if (!(chassisEntry.Text.Trim().Length == 16 && System.Text.RegularExpressions.Regex.IsMatch(chassisEntry.Text, ChassisValidation)) || !(chassisEntry.Text.Trim().Length == 17 && System.Text.RegularExpressions.Regex.IsMatch(chassisEntry.Text, ChassisValidation)))
                {
                    await DisplayAlert("Error", "Chassis number invalid", "Ok");
                    viewModel.ChassisNumber = string.Empty;
                    chassisEntry.BackgroundColor = Color.Red;
                    viewModel.ConditionsMet = false;
                    return;
                }                      
            }

                     

            
        }

     

     
       
        private void CustomPicker_Unfocused_1(object sender, FocusEventArgs e)
        {
            try
            {
                double extratppdCalculated = 0;
                viewModel = (VehicleDetailsPageViewModel)BindingContext;

                if (!string.IsNullOrEmpty(viewModel.SelectedTppdvalue) && !string.IsNullOrEmpty(viewModel.SelectedTppdAmountPayable))
                {

                    //Extra TPPD Rate = (entered TPPD - base tppd amount) * extra tppd unit rate if comprehensive 
                    //Extra TPPD Rate = (entered TPPD - base tppd amount) * extra tppd unit rate if autoplus

                    if (viewModel.PolicyType == "Auto Plus")
                    {
                        // Auto Plus includes 2,000,000 of cover; each extra million costs the
                        // payable amount: a value of 3,000,000 with 500 payable gives (1,000,000 ×
                        // 0.000001) × 500 = 500.
                        extratppdCalculated = ((Convert.ToDouble(viewModel.SelectedTppdvalue) - Convert.ToDouble(2000000)) * 0.000001) * Convert.ToDouble(viewModel.SelectedTppdAmountPayable);

                        viewModel.ExtraTPPDBindable = extratppdCalculated.ToString("N0");
                    }
                    else
                    {
                        // Other policy types include 1,000,000, so the same 3,000,000 and 500 give
                        // 2 × 500 = 1,000.
                        extratppdCalculated = ((Convert.ToDouble(viewModel.SelectedTppdvalue) - Convert.ToDouble(1000000)) * 0.000001) * Convert.ToDouble(viewModel.SelectedTppdAmountPayable);

                        viewModel.ExtraTPPDBindable = extratppdCalculated.ToString("N0");
                    }


                    // The local extra TPPD amount is used here in place of the view model's stored
                    // value.
                    viewModel.TotalPremium = viewModel.BaseRateCalculated + viewModel.EBBCalculated + viewModel.FloodCalculated + extratppdCalculated + viewModel.CarTrackerCalculated;
                    viewModel.TotalPremiumBindable = viewModel.TotalPremium.ToString("N0");
                }
            }
            catch (Exception ret)
            {
                // A conversion failure ends the handler with no alert, and the total keeps its
                // previous value.
                var test = ret.Message.ToString();
            }
        }


    }
}
