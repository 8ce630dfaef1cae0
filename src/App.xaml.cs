/*
 * Builds the application's shared resources, loading App.xaml at runtime when a resource or file
 * provider supplies it, and otherwise filling one ResourceDictionary in code with fonts, colors,
 * styles and header control templates.
 */
namespace PrideRel
{
	using Prism.Unity;
	using System.Reflection;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml;

	public partial class App : PrismApplication
	{
		/// <summary>
		/// Later styles look up earlier entries by key, so moving an add below its first lookup
		/// throws on a missing key.
		/// </summary>
		[global::System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private void InitializeComponent()
		{
			global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery resourceLoadingQuery = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();

			resourceLoadingQuery.AssemblyName = typeof(App).GetTypeInfo().Assembly.GetName();
			resourceLoadingQuery.ResourcePath = "App.xaml";
			if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoadingQuery))
			{
				__InitComponentRuntime();
				return;
			}

			if ((global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) && global::Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(base.GetType()) != null)
			{
				__InitComponentRuntime();
				return;
			}
			var resources = new ResourceDictionary();
			((global::Xamarin.Forms.Application)this).Resources = resources;

			// Fonts
			resources.Add("AXASOL_FONTS_CircularStdBlackFontFamily", new OnPlatform<string> { iOS = "CircularStd-Black", Android = "CircularStd-Black.otf#Circular Std Black" });
			resources.Add("AXASOL_FONTS_CircularStdBlackItalicFontFamily", new OnPlatform<string> { iOS = "CircularStd-BlackItalic", Android = "CircularStd-BlackItalic.otf#Circular Std Black Italic" });
			resources.Add("AXASOL_FONTS_CircularStdBoldFontFamily", new OnPlatform<string> { iOS = "CircularStd-Bold", Android = "CircularStd-Bold.otf#Circular Std Bold" });
			resources.Add("AXASOL_FONTS_CircularStdBoldItalicFontFamily", new OnPlatform<string> { iOS = "CircularStd-BoldItalic", Android = "CircularStd-BoldItalic.otf#Circular Std Bold Italic" });
			resources.Add("AXASOL_FONTS_CircularStdBookFontFamily", new OnPlatform<string> { iOS = "CircularStd-Book", Android = "CircularStd-Book.otf#Circular Std Book" });
			resources.Add("AXASOL_FONTS_CircularStdBookItalicFontFamily", new OnPlatform<string> { iOS = "CircularStd-BookItalic", Android = "CircularStd-BookItalic.otf#Circular Std Book Italic" });
			resources.Add("AXASOL_FONTS_CircularStdMediumFontFamily", new OnPlatform<string> { iOS = "CircularStd-Medium", Android = "CircularStd-Medium.otf#Circular Std Medium" });
			resources.Add("AXASOL_FONTS_CircularStdMediumItalicFontFamily", new OnPlatform<string> { iOS = "CircularStd-MediumItalic", Android = "CircularStd-MediumItalic.otf#Circular Std Medium Italic" });
			resources.Add("AXASOL_FONTS_DefaultFontFamily", new OnPlatform<string> { iOS = "sans-serif", Android = "sans-serif" });
			resources.Add("AXASOL_DefaultBorderRadius", new OnPlatform<int> { Android = 1, iOS = 0 });

			// Colors
			resources.Add("AXASOL_COLORS_UTIL_SPACINGCOLORS", Color.Transparent);
			resources.Add("AXASOL_COLORS_White", new Color(0.9803921580314636, 0.9803921580314636, 0.9803921580314636, 1));
			resources.Add("AXASOL_COLORS_Black", new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1));
			resources.Add("AXASOL_COLORS_Blue_Dark", new Color(0.13333334028720856, 0.20000000298023224, 0.545098066329956, 1));
			resources.Add("AXASOL_COLORS_Gray_Pale", new Color(0.7411764860153198, 0.7411764860153198, 0.7411764860153198, 1));
			resources.Add("AXASOL_COLORS_Blue_Light", new Color(0.41960784792900085, 0.545098066329956, 0.8274509906768799, 1));
			resources.Add("AXASOL_COLORS_Red_Dark", new Color(0.7882353067398071, 0.0784313753247261, 0.19607843458652496, 1));
			resources.Add("AXASOL_COLORS_Red_Light", new Color(0.9254902005195618, 0.3019607961177826, 0.20000000298023224, 1));
			resources.Add("AXASOL_COLORS_Yellow_Dark", new Color(0.9803921580314636, 1, 0.7411764860153198, 1));
			resources.Add("AXASOL_COLORS_Orange_Dark", new Color(0.9411764740943909, 0.4627451002597809, 0.3843137323856354, 1));
			resources.Add("AXASOL_COLORS_Blue_Darkest_Top", new Color(0.13333334028720856, 0.2666666805744171, 0.6039215922355652, 1));
			resources.Add("AXASOL_COLORS_Blue_Darkest_Bottom", new Color(0.38823530077934265, 0.5176470875740051, 0.8352941274642944, 1));
			resources.Add("AXASOL_COLORS_Blue_ProgressBar_Bottom", new Color(0.5098039507865906, 0.572549045085907, 0.7333333492279053, 1));

			// Separator
			var separatorStyle = new Style(typeof(BoxView));
			separatorStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			separatorStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1.0 });
			separatorStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(20, 0) });
			separatorStyle.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = resources["AXASOL_COLORS_Blue_Darkest_Top"] });
			resources.Add("AXASOL_BoxViewSeparator_Top", separatorStyle);

			// Navigation bar
			var navigationPageStyle = new Style(typeof(NavigationPage));
			navigationPageStyle.Setters.Add(new Setter { Property = NavigationPage.BarBackgroundColorProperty, Value = Color.White });
			navigationPageStyle.Setters.Add(new Setter { Property = NavigationPage.BarTextColorProperty, Value = new Color(0.0, 0.2823529541492462, 0.5843137502670288, 1) });
			resources.Add(navigationPageStyle);

			// Defaults
			var defaultButtonStyle = new Style(typeof(Button));
			defaultButtonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = resources["AXASOL_FONTS_DefaultFontFamily"] });
			resources.Add("AXASOL_Button_DefaultButtonStyle", defaultButtonStyle);

			var defaultLabelStyle = new Style(typeof(Label));
			defaultLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = resources["AXASOL_FONTS_DefaultFontFamily"] });
			resources.Add("AXASOL_Button_DefaultLabelStyle", defaultLabelStyle);

			// Side bar
			var sideBarLabelStyle = new Style(typeof(Label));
			sideBarLabelStyle.BasedOn = (Style)resources["AXASOL_Button_DefaultLabelStyle"];
			sideBarLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = resources["AXASOL_FONTS_DefaultFontFamily"] });
			sideBarLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = resources["AXASOL_COLORS_White"] });
			sideBarLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 24.0 });
			sideBarLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			sideBarLabelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
			sideBarLabelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
			sideBarLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			sideBarLabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 4, 0, 0) });
			resources.Add("AXASOL_Button_SideBarLabel", sideBarLabelStyle);

			var sideBarImageStyle = new Style(typeof(Image));
			sideBarImageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 50.0 });
			sideBarImageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 50.0 });
			sideBarImageStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
			resources.Add("AXASOL_Button_SideBarImage", sideBarImageStyle);

			var sideBarContainerStyle = new Style(typeof(StackLayout));
			sideBarContainerStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(20, 2, 2, 2) });
			resources.Add("AXASOL_Button_SideBarContainer", sideBarContainerStyle);

			// Buttons
			var baseButtonStyle = new Style(typeof(Button));
			baseButtonStyle.BasedOn = (Style)resources["AXASOL_Button_DefaultButtonStyle"];
			baseButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"] });
			baseButtonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = resources["AXASOL_DefaultBorderRadius"] });
			baseButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0.0 });
			resources.Add("AXASOL_Button_BaseStyle", baseButtonStyle);

			var sideBarButtonStyle = new Style(typeof(Button));
			sideBarButtonStyle.BasedOn = (Style)resources["AXASOL_Button_BaseStyle"];
			sideBarButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = resources["AXASOL_COLORS_White"] });
			resources.Add("AXASOL_Button_SideBarStyle", sideBarButtonStyle);

			var databoundButtonStyle = new Style(typeof(Button));
			databoundButtonStyle.BasedOn = (Style)resources["AXASOL_Button_BaseStyle"];
			databoundButtonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = resources["AXASOL_FONTS_DefaultFontFamily"] });
			resources.Add("AXASOL_Button_DataboundStyle", databoundButtonStyle);

			var menuButtonStyle = new Style(typeof(Button));
			menuButtonStyle.BasedOn = (Style)resources["AXASOL_Button_DefaultButtonStyle"];
			menuButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			menuButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["AXASOL_COLORS_Blue_Dark"] });
			menuButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"] });
			menuButtonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 0 });
			menuButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0.0 });
			menuButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = resources["AXASOL_COLORS_White"] });
			resources.Add("AXASOL_Button_MenuStyle", menuButtonStyle);

			var highlightedButtonStyle = new Style(typeof(Button));
			highlightedButtonStyle.BasedOn = (Style)resources["AXASOL_Button_DefaultButtonStyle"];
			highlightedButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			highlightedButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["AXASOL_COLORS_Red_Dark"] });
			highlightedButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"] });
			highlightedButtonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 0 });
			highlightedButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0.0 });
			highlightedButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = resources["AXASOL_COLORS_White"] });
			resources.Add("AXASOL_Button_HighlightedStyle", highlightedButtonStyle);

			var discreteButtonStyle = new Style(typeof(Button));
			discreteButtonStyle.BasedOn = (Style)resources["AXASOL_Button_DefaultButtonStyle"];
			discreteButtonStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
			discreteButtonStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = resources["AXASOL_COLORS_Red_Light"] });
			discreteButtonStyle.Setters.Add(new Setter { Property = Button.BorderColorProperty, Value = resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"] });
			discreteButtonStyle.Setters.Add(new Setter { Property = Button.BorderRadiusProperty, Value = 0 });
			discreteButtonStyle.Setters.Add(new Setter { Property = Button.BorderWidthProperty, Value = 0.0 });
			discreteButtonStyle.Setters.Add(new Setter { Property = Button.TextColorProperty, Value = resources["AXASOL_COLORS_White"] });
			resources.Add("AXASOL_Button_DescreteStyle", discreteButtonStyle);

			// Headings
			var headingOneStyle = new Style(typeof(Label));
			headingOneStyle.BasedOn = (Style)resources["AXASOL_Button_DefaultLabelStyle"];
			headingOneStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 40.0 });
			headingOneStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			resources.Add("AXASOL_Label_H1", headingOneStyle);

			var headingTwoStyle = new Style(typeof(Label));
			headingTwoStyle.BasedOn = (Style)resources["AXASOL_Button_DefaultLabelStyle"];
			headingTwoStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 24.0 });
			headingTwoStyle.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			resources.Add("AXASOL_Label_H2", headingTwoStyle);

			// Header templates
			var __template = new ControlTemplate();
			var __templateLoader = new __LoadTemplate__AXASOL_HeaderTemplate_Anonymous();
			__templateLoader.parentValues = new object[] { __template, resources, this };
			__templateLoader.root = this;
			((IDataTemplate)__template).LoadTemplate = __templateLoader.LoadDataTemplate;
			resources.Add("AXASOL_HeaderTemplate_Anonymous", __template);

			var __template1 = new ControlTemplate();
			var __templateLoader1 = new __LoadTemplate__AXASOL_HeaderTemplate_Lite();
			__templateLoader1.parentValues = new object[] { __template1, resources, this };
			__templateLoader1.root = this;
			((IDataTemplate)__template1).LoadTemplate = __templateLoader1.LoadDataTemplate;
			resources.Add("AXASOL_HeaderTemplate_Lite", __template1);

			var __template2 = new ControlTemplate();
			var __templateLoader2 = new __LoadTemplate__AXASOL_HeaderTemplate_LoggedIn();
			__templateLoader2.parentValues = new object[] { __template2, resources, this };
			__templateLoader2.root = this;
			((IDataTemplate)__template2).LoadTemplate = __templateLoader2.LoadDataTemplate;
			resources.Add("AXASOL_HeaderTemplate_LoggedIn", __template2);

			// Booking page colours and text sizes (EduplanBookingPage)
			resources.Add("HomePageBackgroundColor", resources["AXASOL_COLORS_Blue_Dark"]);
			resources.Add("averageNumTextColor", resources["AXASOL_COLORS_Blue_Light"]);
			resources.Add("MediumTextFontSize", 16.0);
			resources.Add("LargeTextFontSize", 20.0);
			resources.Add("XlargeTextFontSize", 24.0);
			resources.Add("XxLargeTextFontSize", 30.0);
			((Application)this).Resources = resources;
		}

		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(App));
		}

		// Each header template builds one of the page frames that the App pieces define.
		private sealed class __LoadTemplate__AXASOL_HeaderTemplate_Anonymous
		{
			internal object[] parentValues;
			internal App root;

			internal object LoadDataTemplate() => root.CreatePageTemplateContent();
		}

		private sealed class __LoadTemplate__AXASOL_HeaderTemplate_Lite
		{
			internal object[] parentValues;
			internal App root;

			internal object LoadDataTemplate() => LoadPageTemplateContent();
		}

		private sealed class __LoadTemplate__AXASOL_HeaderTemplate_LoggedIn
		{
			internal object[] parentValues;
			internal App root;

			internal object LoadDataTemplate() => root.LoadPageTemplate();
		}
	}
}
