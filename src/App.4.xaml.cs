/*
 * Sets up the Prism application. It registers each page with its view model for name-based
 * navigation and maps service interfaces to implementations in the container. Prism calls
 * RegisterTypes before OnInitialized, which loads the XAML resources and opens the loading page.
 * LoadPageTemplate builds a shared page frame in code: a header, a navigation bar showing the
 * user's name, a slot for page content, and a footer. The frame's controls bind through
 * TemplateBinding to the templated page's view model, and it reads colors and styles from
 * Resources, so it only works after InitializeComponent has filled them.
 */
using PrideRel.Constants;
using PrideRel.Core.Services;
using PrideRel.Core.Utils;
using PrideRel.Extensions;
using PrideRel.Services.Concretes;
using PrideRel.Services.Concretes.Managers;
using PrideRel.Services.Concretes.Repositories;
using PrideRel.Services.Contracts;
using PrideRel.Services.Media;
using PrideRel.ViewModels;
using PrideRel.Views;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Passes the platform initializer to the base class so each platform project can add its
        /// own registrations to the same container.
        /// </summary>
        public App(IPlatformInitializer initializer)
            : base(initializer)
        {
        }


        /// <summary>
        /// Overrides Prism's void startup hook, so it is async void and nothing awaits the
        /// navigation.
        /// </summary>
        protected override async void OnInitialized()
        {
            // Loads the application XAML and its resource dictionary. This must come first because
            // pages and LoadPageTemplate look up resource keys from it.
            InitializeComponent();
            // The relative URI builds a two-level start: a NavigationPage becomes the main page
            // with LoadingPage pushed inside it. Both names must be registered in RegisterTypes or
            // the navigation fails.
            await NavigationService.NavigateAsync("NavigationPage/LoadingPage");
        }

        /// <summary>
        /// Each RegisterForNavigation call makes a page reachable by its type name in navigation
        /// URIs and pairs it with a view model type. Register gives a new instance on every
        /// resolve, while RegisterSingleton hands out one shared instance.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Registered without a view model. It is needed as the first segment of the startup
            // URI.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<SplashScreen, SplashScreenViewModel>();
            containerRegistry.RegisterForNavigation<LoadingPage, LoadingPageViewModel>();
            containerRegistry.RegisterForNavigation<LoginPage, LoginPageViewModel>();
            containerRegistry.RegisterForNavigation<SoftwareMainPage, SoftwareMainPageViewModel>();
            containerRegistry.RegisterForNavigation<SettingsPage, SettingsPageViewModel>();
            containerRegistry.RegisterForNavigation<NotificationsPage, NotificationsPageViewModel>();
            containerRegistry.RegisterForNavigation<ModulesPage, ModulesPageViewModel>();
            containerRegistry.RegisterForNavigation<AboutPage, AboutPageViewModel>();
            containerRegistry.RegisterForNavigation<ContactUsPage, ContactUsPageViewModel>();
            containerRegistry.RegisterForNavigation<HelpPage, HelpPageViewModel>();
            containerRegistry.RegisterForNavigation<TermsPage, TermsPageViewModel>();
            containerRegistry.RegisterForNavigation<ClaimsPage, ClaimsPageViewModel>();
            containerRegistry.RegisterForNavigation<ClaimsMenuPage, ClaimsMenuPageViewModel>();
            containerRegistry.RegisterForNavigation<FNAGenerationPage, FNAGenerationPageViewModel>();
            containerRegistry.RegisterForNavigation<FNAPreviewPage, FNAPreviewPageViewModel>();
            containerRegistry.RegisterForNavigation<PanelSelectionPage, PanelSelectionPageViewModel>();
            containerRegistry.RegisterForNavigation<BenefitsCalculatorPage, BenefitsCalculatorPageViewModel>();
            containerRegistry.RegisterForNavigation<HomeProtect360Page, HomeProtect360PageViewModel>();
            containerRegistry.RegisterForNavigation<Travelcare360Page, Travelcare360PageViewModel>();
            containerRegistry.RegisterForNavigation<Medicare360Page, Medicare360PageViewModel>();
            containerRegistry.RegisterForNavigation<EasyAccessPage, EasyAccessPageViewModel>();
            containerRegistry.RegisterForNavigation<NewAccessClients, NewAccessClientsViewModel>();                   
            containerRegistry.RegisterForNavigation<FNAPreviewMenuPage, FNAPreviewMenuPageViewModel>();
            containerRegistry.RegisterForNavigation<UnknownModulePage, UnknownModulePageViewModel>();
            containerRegistry.RegisterForNavigation<MainPage, MainPageViewModel>();
            containerRegistry.RegisterForNavigation<AgentWelcomePage, AgentWelcomePageViewModel>();
            containerRegistry.RegisterForNavigation<ErranderSignIn, ErranderSignInViewModel>();
            containerRegistry.RegisterForNavigation<RegistrationPage, RegistrationPageViewModel>();
            containerRegistry.RegisterForNavigation<ErranderEditProfilePage, ErranderEditProfilePageViewModel>();
            containerRegistry.RegisterForNavigation<SeekerProfile, SeekerProfileViewModel>();
            containerRegistry.RegisterForNavigation<RatingPage, RatingPageViewModel>();
            containerRegistry.RegisterForNavigation<AgentReferralLink, AgentReferralLinkViewModel>();
            containerRegistry.RegisterForNavigation<EFormsPageNew, EFormsPageNewViewModel>();
            containerRegistry.RegisterForNavigation<EmarketingPage, EmarketingPageViewModel>();
            containerRegistry.RegisterForNavigation<PaperFnaPage, PaperFnaPageViewModel>();
            // A plain repository registration placed among the page registrations; it is resolved
            // as a new instance each time.
            containerRegistry.Register<IEmarketingStatusRepository, EmarketingStatusRepository>();
            containerRegistry.RegisterForNavigation<BaseMasterDetailPage, BaseMasterDetailPageViewModel>();
            containerRegistry.RegisterForNavigation<MyNavigationPage>();
            containerRegistry.RegisterForNavigation<BaseNavigationPage, BaseNavigationPageViewModel>();
            containerRegistry.RegisterForNavigation<MyProfilePage, MyProfilePageViewModel>();
            containerRegistry.RegisterForNavigation<ExternalAgentLoginPage, ExternalAgentLoginPageViewModel>();
            containerRegistry.RegisterForNavigation<FirstTimeLoginPage, FirstTimeLoginPageViewModel>();
            containerRegistry.RegisterForNavigation<ExternalAgentForgotPasswordPage, ExternalAgentForgotPasswordPageViewModel>();
            containerRegistry.RegisterForNavigation<AgentFeedbackPage, AgentFeedbackPageViewModel>();
            containerRegistry.RegisterForNavigation<TrainingVideoPage, TrainingVideoPageViewModel>();
            // ProductVideoPage is paired with TrainingVideoPageViewModel, the same view model type
            // as TrainingVideoPage.
            containerRegistry.RegisterForNavigation<ProductVideoPage, TrainingVideoPageViewModel>();
            containerRegistry.RegisterForNavigation<AdvisorCommissionPage, AdvisorCommissionPageViewModel>();
            containerRegistry.RegisterForNavigation<PssCommissionPage, PssCommissionPageViewModel>();
            containerRegistry.RegisterForNavigation<TeamManagerCommissionPage, TeamManagerCommissionPageViewModel>();
            containerRegistry.RegisterForNavigation<TravelQuotePage, TravelQuotePageViewModel>();
            containerRegistry.RegisterForNavigation<TravelQuoteDisplay, TravelQuoteDisplayViewModel>();
            containerRegistry.RegisterForNavigation<TravelDetailsPage, TravelDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<LifeSavingsBookingPage, LifeSavingsBookingPageViewModel>();
            containerRegistry.RegisterForNavigation<EduplanBookingPage, EduplanBookingPageViewModel>();
            containerRegistry.RegisterForNavigation<InstantPlanBookingPage, InstantPlanBookingPageViewModel>();
            containerRegistry.RegisterForNavigation<LifeProductSummaryPage, LifeProductSummaryPageViewModel>();
            // Registered with no explicit view model type, as are NavigationPage, MyNavigationPage
            // and ProspectViewPage.
            containerRegistry.RegisterForNavigation<NonMedicalQuestionairePage>();
            containerRegistry.RegisterForNavigation<MotorValuationPage, MotorValuationPageViewModel>();
            containerRegistry.RegisterForNavigation<VehicleDetailsPage, VehicleDetailsPageViewModel>();
            containerRegistry.RegisterForNavigation<VehicleSummaryPage, VehicleSummaryPageViewModel>();
            containerRegistry.RegisterForNavigation<PayNowPage, PayNowPageViewModel>();
            containerRegistry.RegisterForNavigation<PayLaterPage, PayLaterPageViewModel>();
            containerRegistry.RegisterForNavigation<AutoGoBookingPage, AutoGoBookingPageViewModel>();
            containerRegistry.RegisterForNavigation<AutoGoSumPage, AutoGoSumPageViewModel>();
            containerRegistry.RegisterForNavigation<ProspectListPage, ProspectListPageViewModel>();
            containerRegistry.RegisterForNavigation<ProspectRegistrationPage, ProspectRegistrationPageViewModel>();
            containerRegistry.RegisterForNavigation<ProspectViewPage>();
            containerRegistry.RegisterForNavigation<ProductLogPage, ProductLogPageViewModel>();
            // Registers ProductLogPage a second time under the key "ProspectViewDetails".
            // Navigating to either that key or "ProductLogPage" shows the same page with the same
            // view model type.
            containerRegistry.RegisterForNavigation<ProductLogPage, ProductLogPageViewModel>("ProspectViewDetails");
            containerRegistry.RegisterForNavigation<CustomerDataPage, CustomerDataPageViewModel>();
            containerRegistry.RegisterForNavigation<GeneralLogPage, GeneralLogPageViewModel>();

            // Singletons: every resolve of these two interfaces returns one shared instance for
            // the life of the container, so their state is common to all pages that receive them.
            containerRegistry.RegisterSingleton<IUserProfileServices, UserProfileServices>();
            containerRegistry.RegisterSingleton<IRepositoryManager, RepositoryManager>();
            containerRegistry.Register<IAgentRepository, AgentRepository>();
            // AgentRepository serves both IAgentRepository and IUserManager with transient
            // lifetime. Each resolve builds a separate AgentRepository, so nothing held in one is
            // seen through the other.
            containerRegistry.Register<IUserManager, AgentRepository>();
            containerRegistry.Register<IProspectRepository, ProspectRepository>();
            containerRegistry.Register<IProductPlansRepository, ProductPlansRepository>();
            containerRegistry.Register<IMotorProductRepository, MotorProductRepository>();
            containerRegistry.Register<IMotorRidersRepository, MotorRidersRepository>();
            containerRegistry.Register<IMotorDocumentRepository, MotorDocumentRepository>();
            containerRegistry.Register<ICountryRepository, CountryRepository>();
            containerRegistry.Register<IGenBizBranchRepository, GenBizBranchRepository>();
            containerRegistry.Register<ITravelProductRepository, TravelProductRepository>();
            containerRegistry.Register<ICalculatorService, CalculatorService>();
            containerRegistry.Register<IMediaService, MediaService>();
            // MediaService is likewise mapped to two interfaces, giving a separate instance per
            // resolve.
            containerRegistry.Register<IMediaManager, MediaService>();
        }

        /// <summary>
        /// Builds a fresh view tree on each call, meant to be the content of a ControlTemplate. The
        /// TemplateBinding and ContentPresenter elements only resolve once a templated page hosts
        /// the tree.
        /// </summary>
        internal View LoadPageTemplate()
        {
            // Path taken from the templated parent. The page's BindingContext must expose
            // UserProfileServices with this command. The logo tap, the back image tap and the name
            // button all bind to it.
            const string displayUserNameCommandPath = "BindingContext.UserProfileServices.DisplayUserNameStatusCommand";

            // The Resources indexer throws KeyNotFoundException if a key is missing, and the cast
            // throws if the value is not a Color. The same holds for every resource lookup below.
            var topLine = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.Start,
                Color = (Color)Resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"]
            };

            // Sits left of brandSecondLabel in brandStack, which has zero spacing, so the trailing
            // space in this text is what separates the two words.
            var brandFirstLabel = new Label
            {
                FontSize = 22,
                TextColor = (Color)Resources["AXASOL_COLORS_Blue_Dark"],
                Text = "IXNEZO ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };

            var brandSecondLabel = new Label
            {
                FontSize = 22,
                TextColor = (Color)Resources["AXASOL_COLORS_Blue_Light"],
                Text = "Solutions",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            var brandStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)Resources["AXASOL_COLORS_White"],
                Orientation = StackOrientation.Horizontal,
                Children = { brandFirstLabel, brandSecondLabel }
            };

            // The same command as the name button, so tapping the logo and tapping the name do the
            // same thing.
            var logoTap = new TapGestureRecognizer();
            logoTap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding(displayUserNameCommandPath));
            // EndAndExpand inside the horizontal header takes the spare width, pushing the logo to
            // the right edge while brandStack stays at the left.
            var logoImage = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ixnezo_logo_large.jpg"
            };
            logoImage.GestureRecognizers.Add(logoTap);

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)Resources["AXASOL_COLORS_White"],
                Padding = new Thickness(5),
                Children = { brandStack, logoImage }
            };

            // The back image is bound to the display-user-name command as well, not to a back
            // navigation.
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding(displayUserNameCommandPath));
            var backImage = new Image
            {
                Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "icon-back.png" }).ProvideValue(null),
                Margin = new Thickness(10)
            };
            backImage.GestureRecognizers.Add(backTap);

            var backStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)Resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"],
                Orientation = StackOrientation.Horizontal,
                Children = { backImage }
            };

            var userNameButton = new Button();
            // The button text follows FullName on the same UserProfileServices object the command
            // comes from.
            userNameButton.SetBinding(Button.TextProperty, new TemplateBinding("BindingContext.UserProfileServices.FullName"));
            userNameButton.Style = (Style)Resources["AXASOL_Button_MenuStyle"];
            userNameButton.SetBinding(Button.CommandProperty, new TemplateBinding(displayUserNameCommandPath));

            // EndAndExpand moves the name button to the right end of the bar, leaving backStack at
            // the left.
            var userNameStack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)Resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"],
                Orientation = StackOrientation.Horizontal,
                Children = { userNameButton }
            };

            // Fixed 50-unit bar in the dark blue resource color, with the back control at the left
            // and the user name at the right.
            var navigationBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)Resources["AXASOL_COLORS_Blue_Dark"],
                HeightRequest = 50,
                Children = { backStack, userNameStack }
            };

            // Stacks the 2-unit line, the white header and the blue bar at the top of the frame.
            var topSection = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start,
                Children = { topLine, header, navigationBar }
            };

            var versionLabel = new Label
            {
                Text = "Version 2.0",
                FontSize = 14,
                TextColor = (Color)Resources["AXASOL_COLORS_Blue_Light"],
                HorizontalOptions = LayoutOptions.Start
            };

            var copyrightLabel = new Label
            {
                Text = "Copyright 2018 Contoso Insurance. All rights reserved.",
                FontSize = 14,
                TextColor = (Color)Resources["AXASOL_COLORS_Blue_Light"],
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            var footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(10),
                Children = { versionLabel, copyrightLabel }
            };

            // The ContentPresenter is where the templated page's own content appears.
            // StartAndExpand lets it take the leftover height, which keeps the footer below it.
            return new StackLayout
            {
                Children =
                {
                    topSection,
                    new ContentPresenter { VerticalOptions = LayoutOptions.StartAndExpand },
                    footer
                }
            };
        }
    }
}
