/*
 * Builds, in code, the row template for a list of file entries: each row shows an item's FieldName
 * and FileName beside a tappable "Delete" label. Tapping Delete runs FileDeleteCommand from the
 * page's BindingContext and passes the row's FieldName.
 */
using Xamarin.Forms;

namespace PrideRel.Views
{
    public partial class VehicleDetailsPage : ContentPage
    {
        private DataTemplate CreateFileItemTemplate()
        {
            // The factory lambda runs once for every cell the list creates, so each row gets its
            // own grid, labels and tap recognizer.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Star widths 1, 1.5 and 0.5 add up to 3, so the columns take one third, one half
                // and one sixth of the row width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                var fieldLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(fieldLabel, 0);
                fieldLabel.SetBinding(Label.TextProperty, new Binding("FieldName"));
                grid.Children.Add(fieldLabel);

                var fileLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(fileLabel, 1);
                fileLabel.SetBinding(Label.TextProperty, new Binding("FileName"));
                grid.Children.Add(fileLabel);

                var deleteLabel = new Label
                {
                    Text = "Delete",
                    TextColor = Color.LightBlue,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(deleteLabel, 2);

                var deleteTap = new TapGestureRecognizer();
                // The explicit source resolves this binding against vehicleDetailsPage rather than
                // the row's item, so every row reaches the same FileDeleteCommand on the page's
                // BindingContext.
                deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.FileDeleteCommand", source: vehicleDetailsPage));
                // With no source given, this binding uses the row's item, so the command learns
                // which field's file to delete.
                deleteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("FieldName"));
                deleteLabel.GestureRecognizers.Add(deleteTap);
                grid.Children.Add(deleteLabel);

                // The white container gives each row an opaque background behind the grid.
                var container = new StackLayout
                {
                    BackgroundColor = Color.White
                };
                container.Children.Add(grid);

                return new ViewCell { View = container };
            });
        }
    }
}
