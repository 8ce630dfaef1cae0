/*
 * Starts the app in a console Phone with no signed-in agent and checks several things: start-up
 * routing, the settings log-out, the guard that sends ModulesPage back to login, that every
 * registered page name opens with the view model named after it, and how the console's type and
 * tap commands reach the login page's bindings. Several tests pump queued work with
 * ConsolePlatform.RunUntilIdle, because navigation tasks and delays finish outside the synchronous
 * Run call.
 */
using PrideRel.Models;
using PrideRel.Services.Contracts;
using PrideRel.Constants;
using PrideRel.Core.Utils;
using PrideRel.ViewModels;
using PrideRel.Views;
using Prism.Ioc;
using Xunit;

namespace PrideRel.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLoadingThenLoginWhenNotLoggedIn()
        {
            using var phone = new Phone();
            var output = phone.Run("quit");

            Assert.Contains("== Loading ==", output);
            Assert.IsType<LoginPage>(phone.Top);
            Assert.IsType<LoginPageViewModel>(phone.Top.BindingContext);
            // [1] marks the first numbered control that the console prints for the login page.
            Assert.Contains("[1]", output);
        }

        [Fact]
        public void SettingsLogOutClearsOnlyOnClearAndExit()
        {
            using var phone = new Phone();
            // AppSettings is static, so these values are set directly before navigating, and the
            // log-out has to reset them.
            AppSettings.IsLoggedIn = true;
            AppSettings.LastFullSyncZp = "2026-12-01T10:00:00+01:00";
            Assert.True(phone.Navigate("/NavigationPage/SettingsPage").Success);
            var agents = phone.App.Container.Resolve<IAgentRepository>();
            agents.SaveAsync(new Agent { AgentCode = "AG1001" }).Wait();

            // Cancel on the confirmation leaves both the page and the login flag unchanged. Only
            // Clear & Exit resets the flag, sets the sync time back to DB_ZERO_PLUS_DATE and
            // empties the agents table.
            var output = phone.Run("tap 2", "Cancel");
            Assert.IsType<SettingsPage>(phone.Top);
            Assert.True(AppSettings.IsLoggedIn);
            Assert.Contains("Clear & Exit", output);

            phone.Run("tap 2", "Clear & Exit");
            Assert.IsType<LoginPage>(phone.Top);
            Assert.False(AppSettings.IsLoggedIn);
            Assert.Equal(ValueConstants.DB_ZERO_PLUS_DATE, AppSettings.LastFullSyncZp);
            Assert.Empty(agents.GetAgents().Result);
        }

        [Fact]
        public void ModulesPageSendsAUserWhoIsNotLoggedInToLogin()
        {
            using var phone = new Phone();
            // Lets start-up work finish before the page under test is opened.
            PrideRel.Platform.ConsolePlatform.RunUntilIdle();
            Assert.False(AppSettings.IsLoggedIn);
            phone.App.Container.Resolve<Prism.Navigation.INavigationService>().NavigateAsync("NavigationPage/ModulesPage");
            Assert.IsType<ModulesPage>(phone.Top);

            var output = phone.Run("quit");
            // The delay runs off the main thread, so a slow machine may need another turn.
            for (var turn = 0; turn < 5 && !(phone.Top is LoginPage); turn++)
                PrideRel.Platform.ConsolePlatform.RunUntilIdle();
            Assert.IsType<LoginPage>(phone.Top);
            Assert.Contains("== Modules ==", output);
        }

        [Fact]
        public void EveryRegisteredPageOpensWithItsViewModel()
        {
            using var phone = new Phone();
            PrideRel.Platform.ConsolePlatform.RunUntilIdle();
            var navigationService = phone.App.Container.Resolve<Prism.Navigation.INavigationService>();
            foreach (var name in new[] { "SplashScreen", "LoadingPage", "LoginPage", "SoftwareMainPage", "SettingsPage", "NotificationsPage",
                "ModulesPage", "AboutPage", "ContactUsPage", "HelpPage", "TermsPage", "ClaimsPage", "ClaimsMenuPage", "FNAGenerationPage",
                "FNAPreviewPage", "PanelSelectionPage", "BenefitsCalculatorPage", "HomeProtect360Page", "Travelcare360Page", "Medicare360Page",
                "EasyAccessPage", "NewAccessClients", "FNAPreviewMenuPage", "UnknownModulePage", "MainPage", "AgentWelcomePage" })
            {
                // The page is already on top before the navigation task finishes, so its type and
                // view model are checked first. Result is read only after RunUntilIdle has let the
                // task complete.
                var navigation = navigationService.NavigateAsync("NavigationPage/" + name);
                // Each name must match the page class, and with ViewModel appended it must match
                // the binding context's class, for example AboutPage with AboutPageViewModel.
                Assert.Equal(name, phone.Top.GetType().Name);
                Assert.Equal(name + "ViewModel", phone.Top.BindingContext.GetType().Name);
                PrideRel.Platform.ConsolePlatform.RunUntilIdle();
                Assert.True(navigation.Result.Success, name);
            }
        }

        [Fact]
        public void ConsoleTypesIntoEntriesAndTapsTheShowPasswordBox()
        {
            using var phone = new Phone();
            // Each tap on control 4 flips IsPassword: the first tap turns it off and the second
            // turns it back on.
            var output = phone.Run("type 2 agent007", "tap 4");
            var viewModel = (LoginPageViewModel)phone.Top.BindingContext;
            Assert.Equal("agent007", viewModel.UserName);
            Assert.Contains("agent007", output);
            Assert.False(viewModel.IsPassword);

            phone.Run("tap 4");
            Assert.True(viewModel.IsPassword);
        }
    }
}
