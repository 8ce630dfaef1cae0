// Stand-in for the insurer's back office (not served here): the reference lists (titles,
// countries and states, policy classes and their policy types, branches by type), read from the
// data file, and the bearer check that the protected routes share.
namespace PrideRel.BackOffice
{
    public class ReferenceItem
    {
        public int Id { get; set; }
        public string Name { get; set; }
        /// <summary>The class of a policy type, the country of a state, the type of a branch.</summary>
        public int Parent { get; set; }
    }

    public partial class BackOfficeData
    {
        public List<ReferenceItem> Titles { get; set; } = new List<ReferenceItem>();
        public List<ReferenceItem> Countries { get; set; } = new List<ReferenceItem>();
        public List<ReferenceItem> States { get; set; } = new List<ReferenceItem>();
        public List<ReferenceItem> PolicyClasses { get; set; } = new List<ReferenceItem>();
        public List<ReferenceItem> PolicyTypes { get; set; } = new List<ReferenceItem>();
        public List<ReferenceItem> Branches { get; set; } = new List<ReferenceItem>();
    }

    public static partial class BackOfficeServer
    {
        /// <summary>The agent whose access token the request bears; null (answer 401) for any other
        /// bearer, such as the app's placeholder, so that Logical renews the token and retries.</summary>
        internal static string AgentFor(HttpRequest req, BackOfficeState state)
        {
            var header = req.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") ? state.AgentForAccessToken(header.Substring(7)) : null;
        }

        static IResult List(IEnumerable<ReferenceItem> items) =>
            Results.Json(new { IsSuccessful = true, Message = "", ReturnedObject = items.Select(i => new { i.Id, i.Name }) });

        static void MapReferenceRoutes(WebApplication app)
        {
            // The app sends no renewable token for titles and branches: those lists are open.
            app.MapGet("/api/dorvano/getProspectTitles", (BackOfficeState state) => List(state.Data.Titles));
            app.MapGet("/api/ixnezosol/getBranches/{type:int}", (int type, BackOfficeState state) => List(state.Data.Branches.Where(b => b.Parent == type)));

            app.MapGet("/api/dorvano/getCountryList", (HttpRequest req, BackOfficeState state) =>
                AgentFor(req, state) == null ? Results.Unauthorized() : List(state.Data.Countries));
            app.MapGet("/api/dorvano/getStatesByCountryId/{country:int}", (int country, HttpRequest req, BackOfficeState state) =>
                AgentFor(req, state) == null ? Results.Unauthorized() : List(state.Data.States.Where(s => s.Parent == country)));
            app.MapGet("/api/dorvano/getPolicyClass", (HttpRequest req, BackOfficeState state) =>
                AgentFor(req, state) == null ? Results.Unauthorized() : List(state.Data.PolicyClasses));
            app.MapGet("/api/dorvano/getPolicyTypeByClassCode/{classCode:int}", (int classCode, HttpRequest req, BackOfficeState state) =>
                AgentFor(req, state) == null ? Results.Unauthorized() : List(state.Data.PolicyTypes.Where(t => t.Parent == classCode)));
        }
    }
}
