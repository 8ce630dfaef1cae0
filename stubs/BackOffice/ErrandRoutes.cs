// Stand-in for the errand service of the insurer's back office (not served here): errander and
// seeker registration, sign-in and profile updates. The accounts the app posts are held in memory,
// each found by its email address (one account an address, errander or seeker); an account is
// answered without its password, a refusal with an empty account.
namespace PrideRel.BackOffice
{
    public class ErranderRecord
    {
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string HomeAddress { get; set; }
        public string State { get; set; }
        public string BVN { get; set; }
        public string Password { get; set; }

        public ErranderRecord Shown()
        {
            var shown = (ErranderRecord)MemberwiseClone();
            shown.Password = null;
            return shown;
        }
    }

    public class SeekerRecord
    {
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string Password { get; set; }

        public SeekerRecord Shown()
        {
            var shown = (SeekerRecord)MemberwiseClone();
            shown.Password = null;
            return shown;
        }
    }

    public class ErrandSignInRequest { public string EmailAddress { get; set; } public string Password { get; set; } }

    public partial class BackOfficeState
    {
        readonly List<ErranderRecord> _erranders = new List<ErranderRecord>();
        readonly List<SeekerRecord> _seekers = new List<SeekerRecord>();

        /// <summary>Keeps a new account; false when its email address or password is missing or the address is in use.</summary>
        public bool Register(ErranderRecord errander, SeekerRecord seeker)
        {
            var email = errander?.EmailAddress ?? seeker?.EmailAddress;
            var password = errander?.Password ?? seeker?.Password;
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrEmpty(password))
                return false;
            lock (_gate)
            {
                if (FindErrander(email) != null || FindSeeker(email) != null)
                    return false;
                if (errander != null) _erranders.Add(errander);
                else _seekers.Add(seeker);
                return true;
            }
        }

        public ErranderRecord FindErrander(string email)
        {
            lock (_gate) return _erranders.FirstOrDefault(e => string.Equals(e.EmailAddress?.Trim(), email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public SeekerRecord FindSeeker(string email)
        {
            lock (_gate) return _seekers.FirstOrDefault(s => string.Equals(s.EmailAddress?.Trim(), email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }
    }

    public static partial class BackOfficeServer
    {
        static void MapErrandRoutes(WebApplication app)
        {
            // The app's register and sign-in calls bear the placeholder token and never renew it: open routes.
            app.MapPost("/erranders/register", async (HttpRequest req, BackOfficeState state) =>
            {
                var errander = await Read<ErranderRecord>(req);
                return state.Register(errander, null) ? Results.Json(errander.Shown()) : Results.Json(new { }, statusCode: 409);
            });

            app.MapPost("/seekers/register", async (HttpRequest req, BackOfficeState state) =>
            {
                var seeker = await Read<SeekerRecord>(req);
                return state.Register(null, seeker) ? Results.Json(seeker.Shown()) : Results.Json(new { }, statusCode: 409);
            });

            app.MapPost("/erranders/login", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ErrandSignInRequest>(req);
                var errander = state.FindErrander(body.EmailAddress);
                return errander != null && !string.IsNullOrEmpty(body.Password) && errander.Password == body.Password
                    ? Results.Json(errander.Shown()) : Results.Json(new { }, statusCode: 401);
            });

            app.MapPost("/seekers/login", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ErrandSignInRequest>(req);
                var seeker = state.FindSeeker(body.EmailAddress);
                return seeker != null && !string.IsNullOrEmpty(body.Password) && seeker.Password == body.Password
                    ? Results.Json(seeker.Shown()) : Results.Json(new { }, statusCode: 401);
            });

            // The update names the account by its email address; an empty password keeps the old one.
            app.MapPut("/erranders/{email}", async (string email, HttpRequest req, BackOfficeState state) =>
            {
                var changed = await Read<ErranderRecord>(req);
                var errander = state.FindErrander(email);
                if (errander == null)
                    return Results.Json(new { }, statusCode: 404);
                errander.FirstName = changed.FirstName;
                errander.MiddleName = changed.MiddleName;
                errander.LastName = changed.LastName;
                errander.PhoneNumber = changed.PhoneNumber;
                errander.DateOfBirth = changed.DateOfBirth;
                errander.HomeAddress = changed.HomeAddress;
                errander.State = changed.State;
                errander.BVN = changed.BVN;
                if (!string.IsNullOrEmpty(changed.Password))
                    errander.Password = changed.Password;
                return Results.Json(errander.Shown());
            });
        }
    }
}
