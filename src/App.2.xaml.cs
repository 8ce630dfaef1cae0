using System;
using Prism;
using Prism.Ioc;
using PrideRel.ViewModels;
using PrideRel.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Unity;
using Xamarin.Forms.Internals;
using System.Xml.Serialization;
using PrideRel.Util;

namespace PrideRel
{
    public partial class App : PrismApplication
    {
        /* 
         * The Xamarin Forms XAML Previewer in Visual Studio uses System.Activator.CreateInstance.
         * This imposes a limitation in which the App class must have a default constructor. 
         * App(IPlatformInitializer initializer = null) cannot be handled by the Activator.
         */
        public App() : this(null) { }

        // Page frame: spacer bar on top, page content in the middle, version and copyright footer at the bottom.
        private object CreatePageTemplateContent()
        {
            var root = new StackLayout();
            // A fresh NameScope on the root keeps x:Name lookups inside this tree apart from those
            // of other instances built by later calls.
            NameScope.SetNameScope(root, new NameScope());

            var header = new StackLayout
            {
                VerticalOptions = LayoutOptions.Start
            };

            var spacer = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 15d,
                VerticalOptions = LayoutOptions.Start,
                Color = (Color)Resources["AXASOL_COLORS_UTIL_SPACINGCOLORS"]
            };
            header.Children.Add(spacer);

            var headerRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(5d)
            };

            // This row starts empty; its 5-unit left margin plus the row's 5-unit padding insets
            // any added child 10 units from the left edge.
            var headerContent = new StackLayout
            {
                Spacing = 0d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5d, 0d, 0d, 0d)
            };
            headerRow.Children.Add(headerContent);
            header.Children.Add(headerRow);
            root.Children.Add(header);

            // StartAndExpand lets the presenter take the leftover height, which pushes the footer
            // to the bottom.
            var content = new ContentPresenter
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            root.Children.Add(content);

            var footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(10d)
            };

            // The version text is fixed here and is not read from the app package.
            var versionLabel = new Label
            {
                Text = "Version 1.0",
                FontSize = 14d,
                TextColor = (Color)Resources["AXASOL_COLORS_White"],
                HorizontalOptions = LayoutOptions.Start
            };
            footer.Children.Add(versionLabel);

            var copyrightLabel = new Label
            {
                Text = "Copyright 2018 Example Assurance Ltd. All rights reserved.",
                FontSize = 14d,
                TextColor = (Color)Resources["AXASOL_COLORS_White"],
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            footer.Children.Add(copyrightLabel);
            root.Children.Add(footer);

            return root;
        }
    }

}
