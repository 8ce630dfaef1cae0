// Stand-in for the insurer's back office (not served here): the prospect routes (insert, update,
// list by agent), the customer records (look-up by customer number, update), the payment answer
// for a quote and the onboarding case status. Prospects, customers, quote amounts and cases are
// seeded from the data file; prospects the app posts are kept in memory.
namespace PrideRel.BackOffice
{
    public class ProspectRecord
    {
        public int Title { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public int Gender { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public string CustomerAddress { get; set; }
        public string CustomerNumber { get; set; }
        public string CreatedBy { get; set; }
        public DateTime DateCreated { get; set; }
        public bool CaseCreated { get; set; }
    }

    public class CustomerRecord
    {
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string Address { get; set; }
        /// <summary>The code of the customer's country, as the country list numbers it.</summary>
        public string Nationality { get; set; }
    }

    /// <summary>What a quote costs: the amount a paid quote reports.</summary>
    public class QuotePaymentRecord
    {
        public string QuoteId { get; set; }
        public decimal Amount { get; set; }
    }

    public class OnboardingCaseRecord
    {
        public string CaseId { get; set; }
        public string Status { get; set; }
        public decimal Premium { get; set; }
        public decimal LifeCover { get; set; }
    }

    public class CustomerUpdateRequest
    {
        public string CustomerNumber { get; set; }
        public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
    }

    public partial class BackOfficeData
    {
        public List<ProspectRecord> Prospects { get; set; } = new List<ProspectRecord>();
        public List<CustomerRecord> Customers { get; set; } = new List<CustomerRecord>();
        public List<QuotePaymentRecord> QuotePayments { get; set; } = new List<QuotePaymentRecord>();
        public List<OnboardingCaseRecord> OnboardingCases { get; set; } = new List<OnboardingCaseRecord>();
    }

    public partial class BackOfficeState
    {
        readonly object _prospectGate = new object();
        readonly Dictionary<string, string> _paidQuotePolicies = new Dictionary<string, string>();   // paid quote -> policy id

        /// <summary>The prospect the agent holds with these names, birth date and phone, or null.</summary>
        public ProspectRecord FindProspect(string agentCode, ProspectRecord key) =>
            Data.Prospects.FirstOrDefault(p => p.CreatedBy == agentCode
                && string.Equals(p.FirstName, key.FirstName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(p.LastName, key.LastName, StringComparison.OrdinalIgnoreCase)
                && p.DateOfBirth.Date == key.DateOfBirth.Date && p.PhoneNumber == key.PhoneNumber);

        /// <summary>The policy issued for a paid quote: one per quote, the same on every ask.</summary>
        public string PolicyFor(string quoteId)
        {
            lock (_prospectGate)
            {
                if (!_paidQuotePolicies.TryGetValue(quoteId, out var policy))
                    _paidQuotePolicies[quoteId] = policy = $"POL/{DateTime.UtcNow:yyyy}/{_paidQuotePolicies.Count + 1:D5}";
                return policy;
            }
        }
    }

    public static partial class BackOfficeServer
    {
        static void MapProspectRoutes(WebApplication app)
        {
            app.MapPost("/api/ixnezosol/insertProspectDetails", async (HttpRequest req, BackOfficeState state) =>
            {
                var agent = AgentFor(req, state);
                if (agent == null) return Results.Unauthorized();
                var body = await Read<ProspectRecord>(req);
                if (string.IsNullOrWhiteSpace(body.FirstName) || string.IsNullOrWhiteSpace(body.LastName))
                    return Results.Json(false, statusCode: 400);
                body.CreatedBy = agent;
                if (body.DateCreated == default) body.DateCreated = DateTime.Now;
                lock (state.Data.Prospects) state.Data.Prospects.Add(body);
                return Results.Json(true);
            });

            app.MapPost("/api/ixnezosol/updateProspectDetails", async (HttpRequest req, BackOfficeState state) =>
            {
                var agent = AgentFor(req, state);
                if (agent == null) return Results.Unauthorized();
                var body = await Read<ProspectRecord>(req);
                lock (state.Data.Prospects)
                {
                    var prospect = state.FindProspect(agent, body);
                    if (prospect == null) return Results.Json(false, statusCode: 404);
                    prospect.Title = body.Title;
                    prospect.MiddleName = body.MiddleName;
                    prospect.Gender = body.Gender;
                    prospect.EmailAddress = body.EmailAddress;
                    prospect.CustomerAddress = body.CustomerAddress;
                    if (!string.IsNullOrEmpty(body.CustomerNumber)) prospect.CustomerNumber = body.CustomerNumber;
                }
                return Results.Json(true);
            });

            app.MapGet("/api/ixnezosol/getProspectsByAgentCode/{agentCode}", (string agentCode, HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                lock (state.Data.Prospects)
                    return Results.Json(state.Data.Prospects.Where(p => p.CreatedBy == agentCode).ToList());
            });

            // The app sends no renewable token for the customer, payment and case calls: open.
            app.MapGet("/api/ixnezosol/getCustomerDetailsByCustomerNumber/{customerNumber}", (string customerNumber, BackOfficeState state) =>
            {
                var customer = state.Data.Customers.FirstOrDefault(c => string.Equals(c.CustomerNumber, customerNumber, StringComparison.OrdinalIgnoreCase));
                return customer == null
                    ? Results.Json(new { IsSuccessful = false, Message = $"No customer has the number {customerNumber}.", Result = (object)null }, statusCode: 404)
                    : Results.Json(new { IsSuccessful = true, Message = "", Result = customer });
            });

            app.MapPost("/api/ixnezosol/updateCustomerWithAimsRecord", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<CustomerUpdateRequest>(req);
                var customer = state.Data.Customers.FirstOrDefault(c => string.Equals(c.CustomerNumber, body.CustomerNumber, StringComparison.OrdinalIgnoreCase));
                if (customer == null) return Results.Json(false, statusCode: 404);
                lock (customer)
                {
                    if (!string.IsNullOrEmpty(body.EmailAddress)) customer.EmailAddress = body.EmailAddress;
                    if (!string.IsNullOrEmpty(body.PhoneNumber)) customer.PhoneNumber = body.PhoneNumber;
                    if (!string.IsNullOrEmpty(body.Address)) customer.Address = body.Address;
                }
                return Results.Json(true);
            });

            app.MapGet("/api/ixnezosol/GetPaymentResponse/{quoteId}", (string quoteId, BackOfficeState state) =>
            {
                if (!state.IsPaid(quoteId))
                    return Results.Json(new { IsSuccessful = false, Message = $"Quote {quoteId} has not been paid.", PolicyId = (string)null, AmountPaid = (string)null });
                var amount = state.Data.QuotePayments.FirstOrDefault(q => q.QuoteId == quoteId)?.Amount
                    ?? (decimal.TryParse(state.QuoteAmount(quoteId), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var quoted) ? quoted : (decimal?)null);
                return Results.Json(new { IsSuccessful = true, Message = "Paid.", PolicyId = state.PolicyFor(quoteId), AmountPaid = amount?.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) });
            });

            app.MapGet("/api/ixnezosol/verifyOnboardingStatus/{caseId}", (string caseId, BackOfficeState state) =>
            {
                var found = state.Data.OnboardingCases.FirstOrDefault(c => c.CaseId == caseId);
                return found == null
                    ? Results.Json(new { IsSuccessful = false, Message = $"No case has the id {caseId}.", Status = (string)null }, statusCode: 404)
                    : Results.Json(new { IsSuccessful = true, Message = "", found.Status });
            });
        }
    }
}
