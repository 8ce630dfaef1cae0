/*
 * Builds the AutoGo booking form entirely in code rather than from XAML markup, inside a scroll
 * view that fills an absolute layout. InitializeComponent first fills Resources with converters,
 * turns on Prism view-model autowiring and then stacks the page's sections: bio details, vehicle
 * details, document upload, a busy indicator and a Proceed button. The static helpers build
 * headers, two-column grids, captioned fields, pickers and entries. Every input binds by property
 * path to the inherited binding context, and some controls are also kept in instance fields.
 */
using PrideRel.Behaviors;
using PrideRel.Controls;
using PrideRel.Extensions;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoGoBookingPage : ContentPage
    {
        /// <summary>
        /// The State picker binds its SelectedIndex to "State", so that value is a position in this
        /// array (0 is Abia, 24 is Lagos); reordering it changes which state a stored index means.
        /// </summary>
        private static readonly string[] States =
        {
            "Abia", "Abuja", "Adamawa", "Akwa ibom", "Anambra", "Bauchi", "Bayelsa", "Benue",
            "Borno", "Cross river", "Delta", "Ebonyi", "Enugu", "Edo", "Ekiti", "Gombe",
            "Imo", "Jigawa", "Kaduna", "Kano", "Katsina", "Kebbi", "Kogi", "Kwara",
            "Lagos", "Nasarawa", "Niger", "Ogun", "Ondo", "Osun", "Oyo", "Plateau",
            "Rivers", "Sokoto", "Taraba", "Yobe", "Zamfara"
        };

        /// <summary>
        /// Resources must be assigned before the "boolConverter" and
        /// "selectedItemEventArgsConverter" lookups below. For the Address field, the grid
        /// Children.Add overload takes left, right, top and bottom, so (0, 2, 4, 5) spans both
        /// columns of row 4, the last of the bio grid's five rows.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "integerToGenderConverter", new IntegerToGenderConverter() },
                { "byteToImageConverter", new ArrayToImageConverter() },
                { "byteToBoolConverter", new ByteToBoolConverter() },
                { "byteToBoolnverterConverter", new ByteToBoolnverterConverter() },
                { "selectedItemEventArgsConverter", new SelectedItemEventArgsConverter() },
                { "colorConverter", new StringToColorValueConverter() },
                { "boolConverter", new BoolValueInverterConverter() }
            };
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            Title = "AutoGo Booking Page";
            autoFormPage = this;

            var boolConverter = (IValueConverter)Resources["boolConverter"];

            var form = new StackLayout { Spacing = 10, BackgroundColor = Color.White };
            AbsoluteLayout.SetLayoutFlags(form, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(form, new Rectangle(0, 0, 1, 1));

            // Bio information
            form.Children.Add(SectionHeader("Bio Information"));

            var bioGrid = CreateFormGrid(5);
            bioGrid.Children.Add(Field(" First Name", ValueFrame("FirstName")), 0, 0);
            bioGrid.Children.Add(Field(" Last Name", ValueFrame("LastName")), 1, 0);

            var otherNameEntry = TextEntry("Other Name", "OtherName");
            otherNameEntry.IsReadOnly = false;
            bioGrid.Children.Add(Field(" Other Name", otherNameEntry), 0, 1);

            bioGrid.Children.Add(Field(" Phone Number", ValueFrame("PhoneNumber")), 1, 1);
            bioGrid.Children.Add(Field(" Email", ValueFrame("Email")), 0, 2);
            bioGrid.Children.Add(Field(" Gender", ValueFrame("Gender")), 1, 2);
            bioGrid.Children.Add(Field(" Date of Birth", ValueFrame("DateofBirth"), 3), 0, 3);

            var statePicker = SelectPicker();
            foreach (var state in States)
            {
                statePicker.Items.Add(state);
            }
            statePicker.SetBinding(Picker.SelectedIndexProperty, "State");
            bioGrid.Children.Add(Field(" State", statePicker, 3), 1, 3);

            bioGrid.Children.Add(Field(" Address", ValueFrame("Address"), 3), 0, 2, 4, 5);

            var bioSection = new StackLayout { Margin = new Thickness(10) };
            bioSection.Children.Add(bioGrid);
            form.Children.Add(bioSection);

            // Vehicle information
            form.Children.Add(SectionHeader("Vehicle Information"));

            var vehicleGrid = CreateFormGrid(4);

            var vehicleMakePicker = SelectPicker();
            vehicleMakePicker.SetBinding(VisualElement.IsEnabledProperty, "IsBusy", converter: boolConverter);
            vehicleMakePicker.SetBinding(Picker.ItemsSourceProperty, "VehicleMakes");
            vehicleMakePicker.SetBinding(Picker.SelectedItemProperty, "SelectedVehicleMake", BindingMode.TwoWay);
            var vehicleMakeChanged = new EventToCommandBehavior
            {
                Converter = (IValueConverter)Resources["selectedItemEventArgsConverter"]
            };
            vehicleMakeChanged.SetValue(EventToCommandBehavior.EventNameProperty, "SelectedIndexChanged");
            vehicleMakeChanged.SetBinding(EventToCommandBehavior.CommandProperty, "ChangeVehicleMakeCommand");
            vehicleMakePicker.Behaviors.Add(vehicleMakeChanged);
            vehicleGrid.Children.Add(Field(" Vehicle Make", vehicleMakePicker, 3), 0, 0);

            var vehicleModelPicker = SelectPicker();
            vehicleModelPicker.SetBinding(VisualElement.IsEnabledProperty, "IsBusy", converter: boolConverter);
            vehicleModelPicker.SetBinding(Picker.ItemsSourceProperty, "VehicleModels");
            vehicleModelPicker.SetBinding(Picker.SelectedItemProperty, "SelectedVehicleModel", BindingMode.TwoWay);
            vehicleGrid.Children.Add(Field(" Vehicle Model", vehicleModelPicker, 3), 1, 0);

            var vehicleYearPicker = SelectPicker();
            vehicleYearPicker.SetBinding(Picker.ItemsSourceProperty, "VehicleYear");
            vehicleYearPicker.SetBinding(Picker.SelectedItemProperty, "SelectedYear", BindingMode.TwoWay);
            vehicleGrid.Children.Add(Field(" Vehicle Year", vehicleYearPicker, 3), 0, 1);

            vehicleGrid.Children.Add(Field(" Registration Number", TextEntry("Registration Number", "RegistrationNumber"), 3), 1, 1);

            chassisEntry = TextEntry("Chassis Number", "ChassisNumber");
            chassisEntry.Unfocused += CustomEntry_Unfocused;
            vehicleGrid.Children.Add(Field(" Chassis Number", chassisEntry, 3), 0, 2);

            vehicleGrid.Children.Add(Field(" Engine Number", TextEntry("Engine Number", "EngineNumber"), 3), 1, 2);

            var branchPicker = SelectPicker();
            branchPicker.SetBinding(Picker.ItemsSourceProperty, "Branches");
            branchPicker.SetBinding(Picker.SelectedItemProperty, "SelectedBranch", BindingMode.TwoWay);
            vehicleGrid.Children.Add(Field(" Branch", branchPicker, 3), 0, 3);

            var startDatePicker = new CustomDatePicker
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(DatePicker)),
                TextColor = Color.Black,
                Format = "MM/dd/yyyy",
                Placeholder = "Start Date",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            startDatePicker.SetBinding(DatePicker.DateProperty, "StartDate");
            startDatePicker.SetBinding(DatePicker.MinimumDateProperty, "Date");
            var startDateFrame = new Frame
            {
                HasShadow = false,
                BorderColor = Color.LightGray,
                Padding = new Thickness(8, 2, 8, 2),
                Content = startDatePicker
            };
            vehicleGrid.Children.Add(Field(" Start Date", startDateFrame, 3), 1, 3);

            stackLayoutA = new StackLayout { Margin = new Thickness(10) };
            stackLayoutA.Children.Add(vehicleGrid);
            form.Children.Add(stackLayoutA);

            // Document upload
            form.Children.Add(SectionHeader("Document Upload"));

            var uploadSection = new StackLayout
            {
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 3
            };
            uploadSection.Children.Add(Caption(" Driver's License"));

            var uploadLabel = new Label
            {
                Text = "Upload Picture...",
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            var pickFileTap = new TapGestureRecognizer();
            pickFileTap.SetBinding(TapGestureRecognizer.CommandProperty, "PickFileCommand");
            uploadLabel.GestureRecognizers.Add(pickFileTap);
            uploadSection.Children.Add(new Frame
            {
                Padding = new Thickness(10),
                HasShadow = false,
                BorderColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = uploadLabel
            });

            fileLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
            fileLabel.SetBinding(Label.TextProperty, "FileLabel");
            uploadSection.Children.Add(fileLabel);

            labelDelete = new Label
            {
                Text = "Delete",
                TextColor = Color.LightBlue,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.End,
                HorizontalTextAlignment = TextAlignment.Start
            };
            var deleteFileTap = new TapGestureRecognizer();
            deleteFileTap.SetBinding(TapGestureRecognizer.CommandProperty, "FileDeleteCommand");
            labelDelete.GestureRecognizers.Add(deleteFileTap);
            uploadSection.Children.Add(labelDelete);
            form.Children.Add(uploadSection);

            // Busy indicator
            var busyIndicator = new ActivityIndicator
            {
                Color = Color.DarkBlue,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            var busySection = new StackLayout();
            busySection.Children.Add(busyIndicator);
            form.Children.Add(busySection);

            // Proceed
            var proceedButton = new Button
            {
                Text = "Proceed",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.DarkBlue
            };
            proceedButton.SetBinding(Button.CommandProperty, "BuyAutoGoCommand");
            proceedButton.SetBinding(VisualElement.IsEnabledProperty, "IsBusy", converter: boolConverter);
            var buttonSection = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            buttonSection.Children.Add(proceedButton);
            form.Children.Add(buttonSection);

            var scrollView = new ScrollView { Content = form };
            AbsoluteLayout.SetLayoutFlags(scrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(scrollView, new Rectangle(0, 0, 1, 1));

            var layout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            layout.Children.Add(scrollView);
            Content = layout;
        }

        private static StackLayout SectionHeader(string text)
        {
            // The header is a tinted band that sits at the start of each form section.
            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#EDF5FE"),
                Padding = new Thickness(15)
            };
            header.Children.Add(new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            });
            return header;
        }

        private static Grid CreateFormGrid(int rows)
        {
            // The spacing settings apply between every cell of the bio and vehicle grids.
            var grid = new Grid { ColumnSpacing = 10, RowSpacing = 15 };
            for (int i = 0; i < rows; i++)
            {
                // Star rows share the height equally, so each of the requested rows gets the same
                // size.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            }
            // The two equal star columns give every field row its left and right halves.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            return grid;
        }

        private static Label Caption(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
        }

        private static StackLayout Field(string caption, View input, double? spacing = null)
        {
            var field = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            // Only some callers pass 3; the others keep the StackLayout default spacing.
            if (spacing.HasValue)
            {
                field.Spacing = spacing.Value;
            }
            field.Children.Add(Caption(caption));
            field.Children.Add(input);
            return field;
        }

        private static Frame ValueFrame(string path)
        {
            var value = new Label
            {
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            // The path is resolved against the inherited binding context, so the label shows
            // view-model data and is read-only.
            value.SetBinding(Label.TextProperty, path);
            return new Frame
            {
                Padding = new Thickness(10),
                HasShadow = false,
                BorderColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = value
            };
        }

        private static CustomPicker SelectPicker()
        {
            var picker = new CustomPicker
            {
                Title = "Select",
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Picker)),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The custom picker shows this image, set by resource name.
            picker.SetValue(CustomPicker.ImageProperty, "ic_arrow_drop_down_24px");
            return picker;
        }

        private static CustomEntry TextEntry(string placeholder, string path)
        {
            var entry = new CustomEntry
            {
                Placeholder = placeholder,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Entry)),
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Entry.Text binds two-way by default, so typed text flows back to the view-model
            // property at this path.
            entry.SetBinding(Entry.TextProperty, path);
            return entry;
        }
    }
}
