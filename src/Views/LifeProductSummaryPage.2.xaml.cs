/*
 * Builds the beneficiary list's row template in code. Each row is a two-column grid: a tinted
 * frame shows a bound full name, and a light grey frame shows a bound type, each under a bold
 * caption. The constructor installs this template once, after the markup loads.
 */
using System;
using PrideRel.Constants;
using PrideRel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LifeProductSummaryPage : ContentPage
    {
        #region Constructor(s)
		
		public LifeProductSummaryPage()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates beneficiaryList; assigning here
			// replaces any template set in markup.
			beneficiaryList.ItemTemplate = CreateBeneficiaryTemplate();
		}
		
		#endregion

        #region Template(s)

        private DataTemplate CreateBeneficiaryTemplate()
        {
            // The factory runs for each row cell created, so every row gets its own grid, frames
            // and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                // Two equal star columns split the row width in half between name and type.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var nameLayout = new StackLayout();
                nameLayout.Children.Add(CreateCaptionLabel("Beneficiary Name"));
                nameLayout.Children.Add(CreateValueLabel("FullName"));

                var nameFrame = new Frame
                {
                    BackgroundColor = Color.FromRgb(235, 240, 250),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(8),
                    HasShadow = false,
                    Content = nameLayout
                };
                // Row 0, column 0 holds the name; the type frame goes in column 1.
                Grid.SetRow(nameFrame, 0);
                Grid.SetColumn(nameFrame, 0);
                grid.Children.Add(nameFrame);

                var typeLayout = new StackLayout();
                typeLayout.Children.Add(CreateCaptionLabel("Beneficiary Type"));
                typeLayout.Children.Add(CreateValueLabel("Type"));

                var typeFrame = new Frame
                {
                    BackgroundColor = Color.WhiteSmoke,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(8),
                    HasShadow = false,
                    Content = typeLayout
                };
                Grid.SetRow(typeFrame, 0);
                Grid.SetColumn(typeFrame, 1);
                grid.Children.Add(typeFrame);

                // The white StackLayout wraps the grid so it becomes the ViewCell's single view.
                var container = new StackLayout
                {
                    BackgroundColor = Color.White
                };
                container.Children.Add(grid);

                return new ViewCell { View = container };
            });
        }

        /// <summary>
        /// Caption text is fixed, not bound; StartAndExpand lets the caption take the remaining
        /// width.
        /// </summary>
        private static Label CreateCaptionLabel(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
        }

        /// <summary>
        /// bindingPath names a property on the row's item, for example "FullName", so the label's
        /// text follows that item's value.
        /// </summary>
        private static Label CreateValueLabel(string bindingPath)
        {
            var label = new Label
            {
                TextColor = Color.Gray,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            // With no source given, the binding resolves against the cell's binding context, which
            // is the list item.
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }

        #endregion
    }
}
