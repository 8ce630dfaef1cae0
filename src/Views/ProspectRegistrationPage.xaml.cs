/*
 * Builds the prospect registration form in code and binds its inputs to a view model that Prism
 * autowires.
 */
using PrideRel.Behaviors;
using PrideRel.Controls;
using PrideRel.Extensions;
using ImageCircle.Forms.Plugin.Abstractions;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrideRel.Views
{
    [XamlFilePath("Views\\ProspectRegistrationPage.xaml")]
    public partial class ProspectRegistrationPage : ContentPage
    {
        /// <summary>
        /// Name, phone, email and address entries become read-only while ReturnedFromLog is true,
        /// while the pickers and Proceed get IsEnabled through boolConverter.
        /// </summary>
        private void InitializeComponent()
        {
            var colorConverter = new StringToColorValueConverter();
            var boolConverter = new BoolValueInverterConverter();
            var stringToUpperConverter = new StringToUpperConverter();
            var selectedItemEventArgsConverter = new SelectedItemEventArgsConverter();
            var toggledConverter = new ToggledEventConverter();
            var pageResources = new ResourceDictionary();
            pageResources.Add("colorConverter", colorConverter);
            pageResources.Add("boolConverter", boolConverter);
            pageResources.Add("stringToUpperConverter", stringToUpperConverter);
            pageResources.Add("selectedItemEventArgsConverter", selectedItemEventArgsConverter);
            pageResources.Add("toggledConverter", toggledConverter);
            Resources = pageResources;

            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            BackgroundColor = Color.Green;
            SetBinding(Page.TitleProperty, new Binding("Title"));

            var headerColor = Color.FromHex("#EDF5FE");

            var absoluteLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var landingScrollView = new ScrollView();
            AbsoluteLayout.SetLayoutFlags(landingScrollView, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(landingScrollView, new Rectangle(0.0, 0.0, 1.0, 1.0));
            var landingPageContentStackLayout = new StackLayout
            {
                Spacing = 10.0,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutFlags(landingPageContentStackLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(landingPageContentStackLayout, new Rectangle(0.0, 0.0, 1.0, 1.0));

            // Client details header
            var prospectProfileDetailsStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = headerColor,
                Padding = new Thickness(15),
                Orientation = StackOrientation.Vertical
            };
            var prospectProfileDetailsLabel = new Label
            {
                Text = "Client Details",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            prospectProfileDetailsLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, prospectProfileDetailsLabel);
            prospectProfileDetailsStackLayout.Children.Add(prospectProfileDetailsLabel);
            landingPageContentStackLayout.Children.Add(prospectProfileDetailsStackLayout);

            // Picture
            var addProspectPictureStackLayout = new StackLayout
            {
                Padding = new Thickness(15),
                Orientation = StackOrientation.Horizontal
            };
            var circleImage = new CircleImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 90.0,
                WidthRequest = 90.0,
                BorderThickness = 1f,
                BorderColor = Color.FromHex("#909FC5"),
                HorizontalOptions = LayoutOptions.Start
            };
            circleImage.SetBinding(Image.SourceProperty, new Binding("ProspectProfilePicture"));
            var tapGestureRecognizer0 = new TapGestureRecognizer { CommandParameter = "LandingPage" };
            tapGestureRecognizer0.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChangePictureCommand"));
            circleImage.GestureRecognizers.Add(tapGestureRecognizer0);
            addProspectPictureStackLayout.Children.Add(circleImage);
            var addPictureLabel = new Label
            {
                Text = "Add Picture",
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End
            };
            addPictureLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, addPictureLabel);
            var tapGestureRecognizer1 = new TapGestureRecognizer();
            tapGestureRecognizer1.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ChangePictureCommand"));
            addPictureLabel.GestureRecognizers.Add(tapGestureRecognizer1);
            addProspectPictureStackLayout.Children.Add(addPictureLabel);
            landingPageContentStackLayout.Children.Add(addProspectPictureStackLayout);

            // Personal details
            var personalDetailsStackLayout = new StackLayout { Margin = new Thickness(10) };
            var personalDetailsFrame = new Grid
            {
                ColumnSpacing = 10.0,
                RowSpacing = 15.0
            };
            for (int row = 0; row < 5; row++)
                personalDetailsFrame.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            personalDetailsFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            personalDetailsFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Title
            var titleEntryStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(titleEntryStackLayout, 0);
            Grid.SetColumn(titleEntryStackLayout, 0);
            var titleLabel = new Label
            {
                Text = " Title",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            titleLabel.FontSize = Device.GetNamedSize(NamedSize.Small, titleLabel);
            titleEntryStackLayout.Children.Add(titleLabel);
            var titlePicker = new CustomPicker
            {
                Title = "Title",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titlePicker.SetValue(CustomPicker.ImageProperty, "ic_arrow_drop_down_24px");
            titlePicker.FontSize = Device.GetNamedSize(NamedSize.Small, titlePicker);
            titlePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("MyTitles"));
            titlePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedTitle", BindingMode.TwoWay));
            titlePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("ReturnedFromLog", converter: boolConverter));
            titleEntryStackLayout.Children.Add(titlePicker);
            personalDetailsFrame.Children.Add(titleEntryStackLayout);

            // First name
            var firstNameStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(firstNameStackLayout, 0);
            Grid.SetColumn(firstNameStackLayout, 1);
            var firstNameLabel = new Label
            {
                Text = " First Name",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            firstNameLabel.FontSize = Device.GetNamedSize(NamedSize.Small, firstNameLabel);
            firstNameStackLayout.Children.Add(firstNameLabel);
            var firstNameEntry = new CustomEntry
            {
                Placeholder = "First Name",
                TextColor = Color.Black,
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            firstNameEntry.FontSize = Device.GetNamedSize(NamedSize.Small, firstNameEntry);
            firstNameEntry.SetBinding(Entry.TextProperty, new Binding("FirstName", converter: stringToUpperConverter));
            firstNameEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReturnedFromLog"));
            firstNameEntry.Behaviors.Add(new EmptyValidatorBehavior());
            firstNameStackLayout.Children.Add(firstNameEntry);
            personalDetailsFrame.Children.Add(firstNameStackLayout);

            // Middle name
            var middleNameStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(middleNameStackLayout, 1);
            Grid.SetColumn(middleNameStackLayout, 0);
            var middleNameLabel = new Label
            {
                Text = " Middle Name",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            middleNameLabel.FontSize = Device.GetNamedSize(NamedSize.Small, middleNameLabel);
            middleNameStackLayout.Children.Add(middleNameLabel);
            var middleNameEntry = new CustomEntry
            {
                Placeholder = "Middle Name",
                TextColor = Color.Black,
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            middleNameEntry.FontSize = Device.GetNamedSize(NamedSize.Small, middleNameEntry);
            middleNameEntry.SetBinding(Entry.TextProperty, new Binding("MiddleName", converter: stringToUpperConverter));
            middleNameEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReturnedFromLog"));
            middleNameStackLayout.Children.Add(middleNameEntry);
            personalDetailsFrame.Children.Add(middleNameStackLayout);

            // Last name
            var lastNameStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(lastNameStackLayout, 1);
            Grid.SetColumn(lastNameStackLayout, 1);
            var lastNameLabel = new Label
            {
                Text = " Last Name",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            lastNameLabel.FontSize = Device.GetNamedSize(NamedSize.Small, lastNameLabel);
            lastNameStackLayout.Children.Add(lastNameLabel);
            var lastNameEntry = new CustomEntry
            {
                Placeholder = "Last Name",
                TextColor = Color.Black,
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            lastNameEntry.FontSize = Device.GetNamedSize(NamedSize.Small, lastNameEntry);
            lastNameEntry.SetBinding(Entry.TextProperty, new Binding("LastName", converter: stringToUpperConverter));
            lastNameEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReturnedFromLog"));
            lastNameEntry.Behaviors.Add(new EmptyValidatorBehavior());
            lastNameStackLayout.Children.Add(lastNameEntry);
            personalDetailsFrame.Children.Add(lastNameStackLayout);

            // Gender
            var genderStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(genderStackLayout, 2);
            Grid.SetColumn(genderStackLayout, 0);
            var genderLabel = new Label
            {
                Text = " Gender",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            genderLabel.FontSize = Device.GetNamedSize(NamedSize.Small, genderLabel);
            genderStackLayout.Children.Add(genderLabel);
            var genderPicker = new CustomPicker
            {
                Title = "Gender",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            genderPicker.SetValue(CustomPicker.ImageProperty, "ic_arrow_drop_down_24px");
            genderPicker.FontSize = Device.GetNamedSize(NamedSize.Small, genderPicker);
            genderPicker.SetBinding(Picker.SelectedIndexProperty, new Binding("Gender", BindingMode.TwoWay));
            genderPicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("ReturnedFromLog", converter: boolConverter));
            genderPicker.Items.Add("Female");
            genderPicker.Items.Add("Male");
            genderStackLayout.Children.Add(genderPicker);
            personalDetailsFrame.Children.Add(genderStackLayout);

            // Date of birth
            var dateStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(dateStackLayout, 2);
            Grid.SetColumn(dateStackLayout, 1);
            var birthdateLabel = new Label
            {
                Text = " Date of Birth",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            birthdateLabel.FontSize = Device.GetNamedSize(NamedSize.Small, birthdateLabel);
            dateStackLayout.Children.Add(birthdateLabel);
            var datePickerInternalFrame = new Frame
            {
                HasShadow = false,
                BorderColor = Color.LightGray,
                Padding = new Thickness(8, 2, 8, 2)
            };
            var birthDatePicker = new CustomDatePicker
            {
                TextColor = Color.Black,
                Format = "MM/dd/yyyy",
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            birthDatePicker.FontSize = Device.GetNamedSize(NamedSize.Small, birthDatePicker);
            birthDatePicker.SetBinding(DatePicker.DateProperty, new Binding("DateOfBirth"));
            birthDatePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("ReturnedFromLog", converter: boolConverter));
            birthDatePicker.Behaviors.Add(new DatePickerBehavior());
            datePickerInternalFrame.Content = birthDatePicker;
            dateStackLayout.Children.Add(datePickerInternalFrame);
            personalDetailsFrame.Children.Add(dateStackLayout);

            // Phone number
            var phoneNumberStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(phoneNumberStackLayout, 3);
            Grid.SetColumn(phoneNumberStackLayout, 0);
            var phoneNumberLabel = new Label
            {
                Text = " Phone Number",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            phoneNumberLabel.FontSize = Device.GetNamedSize(NamedSize.Small, phoneNumberLabel);
            phoneNumberStackLayout.Children.Add(phoneNumberLabel);
            var phoneNumberEntry = new CustomEntry
            {
                Placeholder = "Phone Number",
                TextColor = Color.Black,
                Keyboard = Keyboard.Telephone,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            phoneNumberEntry.SetBinding(Entry.TextProperty, new Binding("PhoneNumber"));
            phoneNumberEntry.FontSize = Device.GetNamedSize(NamedSize.Small, phoneNumberEntry);
            phoneNumberEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReturnedFromLog"));
            phoneNumberEntry.Behaviors.Add(new NumericValidationBehavior());
            phoneNumberStackLayout.Children.Add(phoneNumberEntry);
            personalDetailsFrame.Children.Add(phoneNumberStackLayout);

            // Email address
            var emailAddressStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(emailAddressStackLayout, 3);
            Grid.SetColumn(emailAddressStackLayout, 1);
            var emailAddressLabel = new Label
            {
                Text = " Email Address",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            emailAddressLabel.FontSize = Device.GetNamedSize(NamedSize.Small, emailAddressLabel);
            emailAddressStackLayout.Children.Add(emailAddressLabel);
            var emailAddressEntry = new CustomEntry
            {
                Placeholder = "Email Address",
                TextColor = Color.Black,
                Keyboard = Keyboard.Email,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            emailAddressEntry.SetBinding(Entry.TextProperty, new Binding("EmailAddress"));
            emailAddressEntry.FontSize = Device.GetNamedSize(NamedSize.Small, emailAddressEntry);
            emailAddressEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReturnedFromLog"));
            emailAddressEntry.Behaviors.Add(new EmailValidatorBehavior());
            emailAddressStackLayout.Children.Add(emailAddressEntry);
            personalDetailsFrame.Children.Add(emailAddressStackLayout);

            // Address
            var addressStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(addressStackLayout, 4);
            Grid.SetColumnSpan(addressStackLayout, 2);
            var addressLabel = new Label
            {
                Text = " Address",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            addressLabel.FontSize = Device.GetNamedSize(NamedSize.Small, addressLabel);
            addressStackLayout.Children.Add(addressLabel);
            var addressEntry = new CustomEntry
            {
                Placeholder = "Address",
                TextColor = Color.Black,
                Keyboard = Keyboard.Text,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            addressEntry.SetBinding(Entry.TextProperty, new Binding("Address", converter: stringToUpperConverter));
            addressEntry.FontSize = Device.GetNamedSize(NamedSize.Small, addressEntry);
            addressEntry.SetBinding(InputView.IsReadOnlyProperty, new Binding("ReturnedFromLog"));
            addressEntry.Behaviors.Add(new EmptyValidatorBehavior());
            addressStackLayout.Children.Add(addressEntry);
            personalDetailsFrame.Children.Add(addressStackLayout);

            personalDetailsStackLayout.Children.Add(personalDetailsFrame);
            landingPageContentStackLayout.Children.Add(personalDetailsStackLayout);

            // Data privacy header
            var dataPrivacyHeaderStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = headerColor,
                Padding = new Thickness(15)
            };
            var dataPrivacyLabel = new Label
            {
                Text = "Data Privacy",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            dataPrivacyLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, dataPrivacyLabel);
            dataPrivacyHeaderStackLayout.Children.Add(dataPrivacyLabel);
            landingPageContentStackLayout.Children.Add(dataPrivacyHeaderStackLayout);

            // Consent
            var dataPrivacyStackLayout = new StackLayout { Margin = new Thickness(10) };
            var dataPrivacyFrame = new Grid();
            dataPrivacyFrame.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            dataPrivacyFrame.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var consentStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(consentStackLayout, 0);
            Grid.SetColumn(consentStackLayout, 0);
            var checkbox = new Checkbox();
            checkbox.SetBinding(Checkbox.IsCheckedProperty, new Binding("IsConsent"));
            consentStackLayout.Children.Add(checkbox);
            var agreementLabel = new Label
            {
                Text = "I agree that my personal information can be used in line with NORTHWIND ASSURANCE data privacy policy",
                Margin = new Thickness(0, 0, 0, 5),
                TextColor = Color.Black
            };
            consentStackLayout.Children.Add(agreementLabel);
            dataPrivacyFrame.Children.Add(consentStackLayout);
            dataPrivacyStackLayout.Children.Add(dataPrivacyFrame);
            landingPageContentStackLayout.Children.Add(dataPrivacyStackLayout);

            // Product preference header
            var productPreferenceHeaderStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = headerColor,
                Padding = new Thickness(15)
            };
            var productPreferenceLabel = new Label
            {
                Text = "Product Preference",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            productPreferenceLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, productPreferenceLabel);
            productPreferenceHeaderStackLayout.Children.Add(productPreferenceLabel);
            landingPageContentStackLayout.Children.Add(productPreferenceHeaderStackLayout);

            // Product preference
            var productPreferenceStackLayout = new StackLayout { Margin = new Thickness(10) };
            stackLayoutA = productPreferenceStackLayout;
            var productPreferenceGrid = new Grid
            {
                ColumnSpacing = 10.0,
                RowSpacing = 15.0
            };
            productPreferenceGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            productPreferenceGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            productPreferenceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            productPreferenceGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Policy class
            var policyClassStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(policyClassStackLayout, 0);
            Grid.SetColumn(policyClassStackLayout, 0);
            var policyClassLabel = new Label
            {
                Text = " Policy Class",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            policyClassLabel.FontSize = Device.GetNamedSize(NamedSize.Small, policyClassLabel);
            policyClassStackLayout.Children.Add(policyClassLabel);
            var policyClassPicker = new CustomPicker
            {
                Title = "Select Policy Class",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            policyClassPicker.SetValue(CustomPicker.ImageProperty, "ic_arrow_drop_down_24px");
            policyClassPicker.FontSize = Device.GetNamedSize(NamedSize.Small, policyClassPicker);
            policyClassPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("MyPolicyClass"));
            policyClassPicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedPolicyClass", BindingMode.TwoWay));
            policyClassPicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: boolConverter));
            var policyClassChangedBehavior = new EventToCommandBehavior();
            policyClassChangedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "SelectedIndexChanged");
            policyClassChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding("ChangePolicyClassCommand"));
            policyClassChangedBehavior.Converter = selectedItemEventArgsConverter;
            policyClassPicker.Behaviors.Add(policyClassChangedBehavior);
            policyClassStackLayout.Children.Add(policyClassPicker);
            productPreferenceGrid.Children.Add(policyClassStackLayout);

            // Policy type
            var policyTypeStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 3.0
            };
            Grid.SetRow(policyTypeStackLayout, 0);
            Grid.SetColumn(policyTypeStackLayout, 1);
            var policyTypeLabel = new Label
            {
                Text = " Policy Type",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            policyTypeLabel.FontSize = Device.GetNamedSize(NamedSize.Small, policyTypeLabel);
            policyTypeStackLayout.Children.Add(policyTypeLabel);
            var policyTypePicker = new CustomPicker
            {
                Title = "Select Policy Type",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            policyTypePicker.SetValue(CustomPicker.ImageProperty, "ic_arrow_drop_down_24px");
            policyTypePicker.FontSize = Device.GetNamedSize(NamedSize.Small, policyTypePicker);
            policyTypePicker.SetBinding(Picker.ItemsSourceProperty, new Binding("MyPolicyType"));
            policyTypePicker.SetBinding(Picker.SelectedItemProperty, new Binding("SelectedPolicyType"));
            policyTypePicker.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: boolConverter));
            policyTypeStackLayout.Children.Add(policyTypePicker);
            productPreferenceGrid.Children.Add(policyTypeStackLayout);

            // Booking type
            var bookingTypeStackLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(bookingTypeStackLayout, 1);
            Grid.SetColumnSpan(bookingTypeStackLayout, 2);
            var bookingTypeLabel = new Label
            {
                Text = " Booking Type",
                TextColor = Color.DarkGray,
                HorizontalOptions = LayoutOptions.Start
            };
            bookingTypeLabel.FontSize = Device.GetNamedSize(NamedSize.Small, bookingTypeLabel);
            bookingTypeStackLayout.Children.Add(bookingTypeLabel);
            var bookingTypeFrame = new Frame
            {
                Padding = new Thickness(10),
                HasShadow = false,
                BorderColor = Color.LightGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var newLabel = new Label
            {
                Text = "New",
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            newLabel.FontSize = Device.GetNamedSize(NamedSize.Small, newLabel);
            bookingTypeFrame.Content = newLabel;
            bookingTypeStackLayout.Children.Add(bookingTypeFrame);
            productPreferenceGrid.Children.Add(bookingTypeStackLayout);

            productPreferenceStackLayout.Children.Add(productPreferenceGrid);
            landingPageContentStackLayout.Children.Add(productPreferenceStackLayout);

            // Busy indicator
            var proceedButtonActivityStackLayout = new StackLayout();
            var proceedButtonActivityIndicator = new ActivityIndicator
            {
                Color = Color.DarkBlue,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            proceedButtonActivityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            proceedButtonActivityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            proceedButtonActivityStackLayout.Children.Add(proceedButtonActivityIndicator);
            landingPageContentStackLayout.Children.Add(proceedButtonActivityStackLayout);

            // Proceed
            var proceedButtonStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var proceedButton = new Button
            {
                Text = "Proceed",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.DarkBlue
            };
            proceedButton.SetBinding(Button.CommandProperty, new Binding("SaveCommand"));
            proceedButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsBusy", converter: boolConverter));
            proceedButtonStackLayout.Children.Add(proceedButton);
            landingPageContentStackLayout.Children.Add(proceedButtonStackLayout);

            landingScrollView.Content = landingPageContentStackLayout;
            absoluteLayout.Children.Add(landingScrollView);
            Content = absoluteLayout;
        }
    }
}
