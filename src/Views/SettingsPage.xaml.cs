/*
 * Code-behind for the settings page. Each time the page appears, it shows whether a database is
 * installed. The logout button asks for confirmation, then resets the stored sign-in and sync
 * settings, removes the local database when no sync is running, and returns to login. A second
 * button steps a pager through its first three onboarding entries.
 */
using System.Linq;
using PrideRel.Constants;
using PrideRel.Core.Utils;
using Prism.Navigation;
using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class SettingsPage : ContentPage
    {
        private readonly INavigationService _navigationService;

        public SettingsPage(INavigationService navigationService)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _navigationService = navigationService;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Rebuilt on every appearance, so the label reflects sync changes made on other pages.
            if (AppSettings.LastFullSyncZp == ValueConstants.DB_ZERO_PLUS_DATE)
            {
                DatabaseLabel.Text = $"No Database Installed";
            }
            else
            {
                DatabaseLabel.Text = $"{AppSettings.CompanyCode} DB Installed: ({AppSettings.LastFullSyncZp})";
            }
        }


        private void LogoutBtn_Clicked(object sender, System.EventArgs e)
        {
            // Returns a task with the text of the chosen button. Cancel and the three
            // informational entries fall through and do nothing.
            var action = DisplayActionSheet("Warning", "Cancel", "Clear & Exit", $"{AppSettings.CompanyCode} is still an active intermediary", "Please Make sure all Files are sycronized before Exitting", "Clear all data and exit");
            action.ContinueWith((task) =>
            {
                // Must match the destruction-button text passed above exactly. A dismissed sheet
                // gives a result that fails this test.
                if (task.Result == "Clear & Exit")
                {
                    AppSettings.CrossApplicationToastMessageIssued = false;
                    AppSettings.CrossApplicationToastMessageCounter = 0;
                    AppSettings.LastLocalSyncZp = "1753-01-01T01:01:01+01:00";
                    AppSettings.LastFullSyncZp = "1753-01-01T01:01:01+01:00";
                    AppSettings.professionId = "";
                    AppSettings.userTypeID = "";
                    AppSettings.LastSignOutDay = System.DateTime.Now.ToString();
                    AppSettings.IsLoggedIn = false;
                    // The database is only removed when no synchronisation is in progress; the
                    // settings are reset either way.
                    if (AppSettings.SynchronisationInprogress == false)
                    {                        
                        realm.RealmAccessConfig.DropTestDatabase();
                    }

                    // ContinueWith runs off the UI thread, so navigation is marshalled to the main
                    // thread. The absolute URI clears the back stack.
                    Device.BeginInvokeOnMainThread(() => { _navigationService.NavigateAsync("/NavigationPage/LoginPage?login=test"); });
                }
            });
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // This expects at least three Onboarding entries. First throws on an empty sequence,
            // and ElementAt throws past the end. On the third entry the page stays put.
            if (pager.CurrentPage == Onboarding.First())
            {
                pager.CurrentPage = Onboarding.ElementAt(1);
            }
            else if (pager.CurrentPage == Onboarding.ElementAt(1))
            {
                pager.CurrentPage = Onboarding.ElementAt(2);
            }
            else if (pager.CurrentPage == Onboarding.ElementAt(2))
            {
            }
        }
    }
}
