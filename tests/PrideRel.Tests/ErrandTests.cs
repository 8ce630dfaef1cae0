/*
 * Drives the errand sign-in, registration, profile and rating screens through scripted phone
 * sessions, checking the printed output, the page on top and the back office's records. Every test
 * in the class shares one back office, which the tests seed and read directly, so each test uses
 * its own email addresses. The numbers in the scripts index each page's controls as listed below.
 */
using System.IO;
using System.Linq;
using PrideRel.BackOffice;
using PrideRel.ViewModels;
using PrideRel.Views;
using Xunit;

namespace PrideRel.Tests
{
    public class ErrandTests : IClassFixture<BackOfficeFixture>
    {
        // ErranderSignIn: [1] email, [2] password, [3] SIGN IN, [4] forgot password, [5] REGISTER.
        // RegistrationPage: [1] errander tab, [2] seeker tab, then the shown tab's fields.
        // ErranderEditProfilePage: [1] picture, [8] home address, [9] phone, [10] email, [13] SAVE CHANGES.
        private readonly BackOfficeFixture _fixture;

        public ErrandTests(BackOfficeFixture fixture) => _fixture = fixture;

        /// <summary>
        /// Fills email and password and taps SIGN IN; callers append Ok when the attempt is
        /// expected to raise an alert.
        /// </summary>
        private static string[] SignIn(string email, string password) => new[] { $"type 1 {email}", $"type 2 {password}", "tap 3" };

        private Phone SignInPage()
        {
            var phone = new Phone();
            Assert.True(phone.Navigate("/NavigationPage/ErranderSignIn").Success);
            return phone;
        }

        /// <summary>
        /// Puts an errander straight into the back office, so a test can sign in without going
        /// through the registration page.
        /// </summary>
        private void Seed(string email) =>
            _fixture.State.Register(new ErranderRecord { EmailAddress = email, Password = "Errand#1", FirstName = "Chidi", PhoneNumber = "08010000001", HomeAddress = "1 Broad Street" }, null);

        [Fact]
        public void RegisteredErranderAndSeekerEachSignInToTheirProfile()
        {
            using var phone = SignInPage();
            // Errander tab: [3] first name, [5] last name, [10] email, [12] password, [13] REGISTER.
            phone.Run("tap 5", "type 3 Bola", "type 5 Ade", "type 10 bola@errand.example", "type 12 Bola#123", "tap 13", "Ok");
            Assert.IsType<ErranderSignIn>(phone.Top);
            // Seeker tab: [3] first name, [6] email, [7] password, [8] REGISTER.
            phone.Run("tap 5", "tap 2", "type 3 Kemi", "type 6 kemi@errand.example", "type 7 Kemi#123", "tap 8", "Ok");
            Assert.IsType<ErranderSignIn>(phone.Top);

            // The one sign-in page sends the errander to the edit-profile page and the seeker to
            // the seeker profile.
            var output = phone.Run(SignIn("bola@errand.example", "Bola#123"));
            Assert.IsType<ErranderEditProfilePage>(phone.Top);
            Assert.Contains("Enter first name: Bola", output);

            phone.Run("back");
            output = phone.Run(SignIn("kemi@errand.example", "Kemi#123"));
            Assert.IsType<SeekerProfile>(phone.Top);
            Assert.Contains("Email: kemi@errand.example", output);

            phone.Run("back");
            // A wrong password raises an alert, hence the appended Ok, and leaves the sign-in page
            // on top.
            output = phone.Run(SignIn("kemi@errand.example", "wrong").Append("Ok").ToArray());
            Assert.Contains("Invalid email address or password.", output);
            Assert.IsType<ErranderSignIn>(phone.Top);
        }

        [Fact]
        public void ErranderSavesPhoneAndAddressAndSeesThemOnTheNextSignIn()
        {
            Seed("chidi@errand.example");
            using var phone = SignInPage();
            phone.Run(SignIn("chidi@errand.example", "Errand#1"));
            var picture = Path.Combine(phone.DataFolder, "me.jpg");
            // A three-byte file in the phone's data folder serves as the picture: tap 1 opens the
            // picker and the next step answers it with this path.
            File.WriteAllBytes(picture, new byte[] { 1, 2, 3 });

            var output = phone.Run("tap 1", picture, "type 9 08099999999", "type 8 7 Marina Road", "tap 13", "Ok");
            Assert.Contains("Your profile has been saved.", output);
            Assert.NotNull(((ErranderEditProfilePageViewModel)phone.Top.BindingContext).ProspectProfilePicture);

            phone.Run("back");
            // The sign-in fields still hold the last credentials, so tap 3 alone signs in again
            // and the reopened profile shows the saved values.
            output = phone.Run("tap 3");
            Assert.IsType<ErranderEditProfilePage>(phone.Top);
            Assert.Contains("Enter phone number: 08099999999", output);
            Assert.Contains("Enter home address: 7 Marina Road", output);
        }

        [Fact]
        public void SubmittedRatingIsAcknowledged()
        {
            using var phone = new Phone();
            phone.Navigate("/NavigationPage/RatingPage");
            // Tap 2 chooses the Good rating and tap 7 submits; the acknowledgement names the
            // rating and repeats the review.
            var output = phone.Run("tap 2", "type 6 Quick and polite", "tap 7", "Ok");
            Assert.Contains("Thank you. You rated your seeker Good.", output);
            Assert.Contains("Your review: Quick and polite", output);
        }

        [Fact]
        public void SignInWithoutFieldsAndRegistrationWithATakenEmailAreRefused()
        {
            Seed("taken@errand.example");
            using var phone = SignInPage();
            var output = phone.Run("tap 3", "Ok");
            Assert.Contains("Enter your email address and password.", output);
            Assert.IsType<ErranderSignIn>(phone.Top);

            // A seeker may not take an errander's address either.
            output = phone.Run("tap 5", "tap 2", "type 6 taken@errand.example", "type 7 Other#123", "tap 8", "Ok");
            Assert.Contains("Registration failed.", output);
            Assert.IsType<RegistrationPage>(phone.Top);
            // The refused registration leaves no seeker under the errander's address.
            Assert.Null(_fixture.State.FindSeeker("taken@errand.example"));
        }

        [Fact]
        public void SavingUnderAnotherEmailAddressIsNotSaved()
        {
            Seed("dayo@errand.example");
            using var phone = SignInPage();
            phone.Run(SignIn("dayo@errand.example", "Errand#1"));

            // Changing the email before saving makes the save fail, and the seeded phone number
            // stays in the back office.
            var output = phone.Run("type 10 someone@errand.example", "type 9 08011111111", "tap 13", "Ok");
            Assert.Contains("Your profile could not be saved.", output);
            Assert.Equal("08010000001", _fixture.State.FindErrander("dayo@errand.example").PhoneNumber);
        }

        [Fact]
        public void RatingNeedsOneChoiceAndCheckingOneClearsTheOther()
        {
            using var phone = new Phone();
            phone.Navigate("/NavigationPage/RatingPage");
            var output = phone.Run("tap 7", "Ok");
            Assert.Contains("Choose a rating for your seeker.", output);

            // Checking option 1 and then option 5 leaves only the second set, so the options act
            // as one choice.
            phone.Run("tap 1", "tap 5");
            var rating = (RatingPageViewModel)phone.Top.BindingContext;
            Assert.False(rating.IsOutstanding);
            Assert.True(rating.IsTerrible);
        }
    }
}
