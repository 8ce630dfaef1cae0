/*
 * Defines the application's lifecycle hooks and builds a page template entirely in code. At start,
 * a login page inside a navigation page becomes the main page only when none is set yet. The
 * template is a vertical stack of three parts: a header bar with brand text, menu buttons and a
 * user area, then a content presenter, then a footer. Colours and styles are looked up by key in
 * the application's resources, so those keys must be loaded before the template is built.
 */
using Prism;
using Prism.Ioc;
using Prism.Unity;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PrideRel.Views;

namespace PrideRel
{
    public partial class App : PrismApplication
    {        
        protected override void OnStart()
        {
            // The login page is wrapped in a NavigationPage so later pages can be pushed onto its
            // stack; a page that Prism's start already navigated to stays.
            if (MainPage == null)
                MainPage = new NavigationPage(new Views.LoginPage());            
        }

        /// <summary>
        /// Left empty, so nothing is saved when the app goes to the background.
        /// </summary>
        protected override void OnSleep()
        {
        }

        /// <summary>
        /// Left empty, so nothing is restored when the app returns to the foreground.
        /// </summary>
        protected override void OnResume()
        {
        }

        /// <summary>
        /// Reads from the current application's resource dictionary and casts the result to T. A
        /// missing key throws, and so does a value of another type, because a boxed Color unboxes
        /// only to Color.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Each menu button gets only its caption and the shared menu style; no command is set
        /// here.
        /// </summary>
        private static Button CreateMenuButton(string text)
        {
            return new Button
            {
                Text = text,
                Style = GetResource<Style>("AXASOL_Button_MenuStyle")
            };
        }

        /// <summary>
        /// The header and footer are fixed around a ContentPresenter slot, so every page using this
        /// template shares them.
        /// </summary>
        private static object LoadPageTemplateContent()
        {
            var root = new StackLayout();

            var header = new StackLayout { VerticalOptions = LayoutOptions.Start };
            // A 2-unit-high BoxView that fills the width draws a thin separator line above the
            // header bar.
            header.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 2d,
                VerticalOptions = LayoutOptions.Start,
                Color = GetResource<Color>("AXASOL_COLORS_UTIL_SPACINGCOLORS")
            });

            var headerBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = GetResource<Color>("AXASOL_COLORS_Blue_Dark"),
                Padding = new Thickness(5d)
            };

            var brand = new StackLayout
            {
                Spacing = 0d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                BackgroundColor = GetResource<Color>("AXASOL_COLORS_Blue_Dark"),
                Orientation = StackOrientation.Horizontal
            };
            brand.Children.Add(new Label
            {
                FontSize = 22d,
                TextColor = GetResource<Color>("AXASOL_COLORS_White"),
                Text = "IXNEZO ",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            });
            brand.Children.Add(new Label
            {
                FontSize = 22d,
                TextColor = GetResource<Color>("AXASOL_COLORS_White"),
                Text = "Solutions",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            });
            headerBar.Children.Add(brand);

            var menu = new StackLayout
            {
                Spacing = 0d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = GetResource<Color>("AXASOL_COLORS_UTIL_SPACINGCOLORS"),
                Orientation = StackOrientation.Horizontal
            };
            // The buttons appear left to right in the order they are added here.
            menu.Children.Add(CreateMenuButton("Dashboard"));
            menu.Children.Add(CreateMenuButton("Generate Proposal"));
            menu.Children.Add(CreateMenuButton("Sync"));
            headerBar.Children.Add(menu);

            var userArea = new StackLayout
            {
                Spacing = 0d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = GetResource<Color>("AXASOL_COLORS_UTIL_SPACINGCOLORS"),
                Orientation = StackOrientation.Horizontal
            };
            var userNameButton = new Button();
            // TemplateBinding resolves against the templated page, not this layout, so the path
            // reads the page's view model. That view model must expose UserProfileServices with
            // FullName, or the button shows no text.
            userNameButton.SetBinding(Button.TextProperty, new TemplateBinding("BindingContext.UserProfileServices.FullName"));
            userNameButton.Style = GetResource<Style>("AXASOL_Button_MenuStyle");
            // Tapping the user name runs the command exposed by the same page-level service
            // object.
            userNameButton.SetBinding(Button.CommandProperty, new TemplateBinding("BindingContext.UserProfileServices.DisplayUserNameStatusCommand"));
            userArea.Children.Add(userNameButton);
            // The logo is fixed at 40 by 40, and its source is a file name resolved by each
            // platform's image lookup.
            userArea.Children.Add(new Image
            {
                WidthRequest = 40d,
                HeightRequest = 40d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = "ixnezo_logo_large.jpg"
            });
            headerBar.Children.Add(userArea);

            header.Children.Add(headerBar);
            root.Children.Add(header);

            // The page's own content is inserted here. StartAndExpand lets this slot take the
            // leftover height, which pushes the footer to the bottom.
            root.Children.Add(new ContentPresenter { VerticalOptions = LayoutOptions.StartAndExpand });

            var footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(10d)
            };
            footer.Children.Add(new Label
            {
                Text = "Version 1.0",
                FontSize = 14d,
                TextColor = GetResource<Color>("AXASOL_COLORS_Blue_Light"),
                HorizontalOptions = LayoutOptions.Start
            });
            footer.Children.Add(new Label
            {
                Text = "Copyright 2018 IXNEZO Dorlerel Nigeria. All rights reserved.",
                FontSize = 14d,
                TextColor = GetResource<Color>("AXASOL_COLORS_Blue_Light"),
                HorizontalOptions = LayoutOptions.EndAndExpand
            });
            root.Children.Add(footer);

            return root;
        }
    }
}
