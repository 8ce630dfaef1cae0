/*
 * Builds in code the row template for the MyList list: each row is a white-backed four-column grid
 * showing a traveller's full name, group passport number and date of birth, plus an "Edit" tap
 * target. The three text labels bind to properties of each row's item, while the tap target binds
 * its command through the page's own binding context and passes the row's FullName.
 */
using Xamarin.Forms;
using PrideRel.ViewModels;

namespace PrideRel.Views
{
    public partial class TravelDetailsPage : ContentPage
    {
		public TravelDetailsPage()
        {
            InitializeComponent();
            // The factory form of DataTemplate calls CreateTravellerCell once per cell the list
            // creates, so each row gets its own controls and bindings; it follows
            // InitializeComponent, which sets up MyList.
            MyList.ItemTemplate = new DataTemplate(CreateTravellerCell);
        }

        private ViewCell CreateTravellerCell()
        {
            var grid = new Grid();
            // Three equal star columns and a half-weight one split the width 2:2:2:1, so 350 units
            // of width gives 100, 100, 100 and 50.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            var nameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            nameLabel.SetBinding(Label.TextProperty, "FullName");
            Grid.SetColumn(nameLabel, 0);
            grid.Children.Add(nameLabel);

            var passportLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            passportLabel.SetBinding(Label.TextProperty, "GroupPassportNumber");
            Grid.SetColumn(passportLabel, 1);
            grid.Children.Add(passportLabel);

            var birthDateLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // DateOfBirth is formatted as full month name, two-digit day and four-digit year, for
            // example "March 05, 1990".
            birthDateLabel.SetBinding(Label.TextProperty, "DateOfBirth", stringFormat: "{0:MMMM dd, yyyy}");
            Grid.SetColumn(birthDateLabel, 2);
            grid.Children.Add(birthDateLabel);

            var editLabel = new Label
            {
                Text = "Edit",
                TextColor = Color.DarkBlue,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            var editTap = new TapGestureRecognizer();
            // A row's BindingContext is its item, so the command is reached through
            // travelDetailsPage's BindingContext rather than the item.
            editTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.EditTravellerCommand", source: travelDetailsPage));
            // The command receives the FullName string, not the traveller item itself.
            editTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FullName");
            editLabel.GestureRecognizers.Add(editTap);
            Grid.SetColumn(editLabel, 3);
            grid.Children.Add(editLabel);

            var stack = new StackLayout { BackgroundColor = Color.White };
            stack.Children.Add(grid);

            // The white StackLayout wrapping the grid gives each row its background colour.
            return new ViewCell { View = stack };
        }
    }
}
