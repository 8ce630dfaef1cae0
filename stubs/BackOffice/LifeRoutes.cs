// Stand-in for the insurer's back office (not served here) for the life products: the life
// savings quote, the edu-plan benefits and projection sheet, the instant-plan premiums by age, the
// DSAs under an agent, the life booking and the three life certificates (plain text documents
// mailed to the customer). Rates and DSAs come from the data file; bookings are kept in memory.
namespace PrideRel.BackOffice
{
    public class InstantPlanBand { public int MinAge { get; set; } public int MaxAge { get; set; } public decimal RatePerThousand { get; set; } }
    public class InstantPlanFrequency { public string Name { get; set; } public int PerYear { get; set; } }
    public class InstantPlanTable
    {
        public int PolicyDuration { get; set; }
        public List<decimal> SumsAssured { get; set; } = new List<decimal>();
        public List<InstantPlanFrequency> Frequencies { get; set; } = new List<InstantPlanFrequency>();
        public List<InstantPlanBand> Rates { get; set; } = new List<InstantPlanBand>();
    }
    public class DsaRecord { public string AgentCode { get; set; } public string Name { get; set; } public string PssAgentCode { get; set; } }

    public class LifeSavingsQuoteRequest
    {
        public string AgentCode { get; set; }
        public string CustomerNumber { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Contribution { get; set; }
        public int PolicyDuration { get; set; }
    }
    public class BenefitRequest { public string PaymentFrequency { get; set; } public decimal AnnualPremium { get; set; } public int PolicyDuration { get; set; } }
    public class ProjectionSheetRequest
    {
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Contribution { get; set; }
        public decimal AnnualPremium { get; set; }
        public decimal LifeCover { get; set; }
        public int PolicyDuration { get; set; }
        public decimal MinimumBenefit { get; set; }
        public decimal MaximumBenefit { get; set; }
    }
    public class BeneficiaryRecord { public string FullName { get; set; } public string Type { get; set; } }
    public class LifeBookingRequest
    {
        public string AgentCode { get; set; }
        public string CustomerNumber { get; set; }
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
        public string ProductName { get; set; }
        public string PaymentFrequency { get; set; }
        public decimal Premium { get; set; }
        public decimal LifeCover { get; set; }
        public decimal TotalPremium { get; set; }
        public int PolicyDuration { get; set; }
        public List<BeneficiaryRecord> Beneficiaries { get; set; } = new List<BeneficiaryRecord>();
        public string CaseId { get; set; }
    }
    public class LifeCertificateRequest
    {
        public string PolicyId { get; set; }
        public string CustomerName { get; set; }
        public string EmailAddress { get; set; }
    }

    public partial class BackOfficeData
    {
        /// <summary>Yearly growth the edu-plan's maximum benefit and projection sheet assume.</summary>
        public decimal EduPlanGrowthRate { get; set; }
        public InstantPlanTable InstantPlan { get; set; } = new InstantPlanTable();
        public List<DsaRecord> DSAs { get; set; } = new List<DsaRecord>();
    }

    public partial class BackOfficeState
    {
        readonly Dictionary<string, LifeBookingRequest> _lifePolicies = new Dictionary<string, LifeBookingRequest>();
        int _lifeQuotes;

        public string LifeQuote(string agentCode) => $"LSQ-{agentCode}-{Interlocked.Increment(ref _lifeQuotes):D4}";

        /// <summary>Keeps a booked life policy and gives back its id: the product's initials, the year and a number.</summary>
        public string BookLife(LifeBookingRequest booking)
        {
            var prefix = string.Concat(booking.ProductName.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => char.ToUpperInvariant(w[0])));
            lock (_gate)
            {
                var id = $"{prefix}/{DateTime.Today.Year}/{_lifePolicies.Count + 1:D5}";
                _lifePolicies[id] = booking;
                return id;
            }
        }

        public LifeBookingRequest LifePolicy(string policyId)
        {
            lock (_gate) return policyId != null && _lifePolicies.TryGetValue(policyId, out var booking) ? booking : null;
        }
    }

    public static partial class BackOfficeServer
    {
        static void MapLifeRoutes(WebApplication app)
        {
            // The quote, benefit, premium and DSA calls send no renewable token: those routes are open.
            app.MapPost("/api/ixnezosol/LifeSavingsQuote", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<LifeSavingsQuoteRequest>(req);
                if (body.Contribution <= 0 || body.PolicyDuration <= 0 || string.IsNullOrEmpty(body.PaymentFrequency))
                    return Results.Json(new { IsSuccessful = false, Message = "Contribution, payment frequency and policy duration are required.", QuoteId = (string)null });
                return Results.Json(new { IsSuccessful = true, Message = "Quote generated.", QuoteId = state.LifeQuote(body.AgentCode) });
            });

            app.MapPost("/api/ixnezosol/MaxAndMinBenefit", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<BenefitRequest>(req);
                if (body.AnnualPremium <= 0 || body.PolicyDuration <= 0)
                    return Results.Json(new { IsSuccessful = false, Message = "Annual premium and policy duration are required.", MinimumBenefit = 0m, MaximumBenefit = 0m });
                var values = Projection(body.AnnualPremium, body.PolicyDuration, state.Data.EduPlanGrowthRate);
                return Results.Json(new { IsSuccessful = true, Message = "", MinimumBenefit = body.AnnualPremium * body.PolicyDuration, MaximumBenefit = values.Last() });
            });

            app.MapPost("/api/ixnezosol/GenerateEppProjectionSheet", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<ProjectionSheetRequest>(req);
                if (string.IsNullOrEmpty(body.EmailAddress) || body.PolicyDuration <= 0)
                    return Results.Json(new { IsSuccessful = false, Message = "The customer's mail and the policy duration are required." });
                var values = Projection(body.AnnualPremium, body.PolicyDuration, state.Data.EduPlanGrowthRate);
                var sheet = $"Edu-plan projection sheet for {body.CustomerName}\n" +
                            $"Contribution: {body.Contribution:N2} {body.PaymentFrequency}\nAnnual premium: {body.AnnualPremium:N2}\n" +
                            $"Life cover: {body.LifeCover:N2}\nMinimum benefit: {body.MinimumBenefit:N2}\nMaximum benefit: {body.MaximumBenefit:N2}\n" +
                            string.Concat(values.Select((v, i) => $"Year {i + 1}: paid {body.AnnualPremium * (i + 1):N2}, projected {v:N2}\n"));
                state.Mail(body.EmailAddress, "Edu-plan projection sheet", sheet);
                return Results.Json(new { IsSuccessful = true, Message = "Projection sheet sent." });
            });

            app.MapGet("/api/ixnezosol/getAllInstantPlanQuote", (BackOfficeState state) =>
            {
                var table = state.Data.InstantPlan;
                return Results.Json(
                    from band in table.Rates
                    from sum in table.SumsAssured
                    from frequency in table.Frequencies
                    let annual = Math.Round(sum / 1000m * band.RatePerThousand, 2)
                    select new
                    {
                        band.MinAge, band.MaxAge, SumAssured = sum, PaymentFrequency = frequency.Name,
                        Premium = Math.Round(annual / frequency.PerYear, 2), AnnualPremium = annual, table.PolicyDuration
                    });
            });

            app.MapGet("/api/ixnezosol/getDSAsUnderPsS/{agentCode}", (string agentCode, BackOfficeState state) =>
                Results.Json(state.Data.DSAs.Where(d => d.PssAgentCode == agentCode).Select(d => new { d.AgentCode, d.Name })));

            app.MapPost("/api/ixnezosol/bookLifePolicy", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<LifeBookingRequest>(req);
                // An approved onboarding case is booked with the premium and cover it was approved for.
                var approved = state.Data.OnboardingCases.FirstOrDefault(c => c.CaseId == body.CaseId && c.Status == "Approved");
                if (approved != null) { body.Premium = approved.Premium; body.LifeCover = approved.LifeCover; }
                if (string.IsNullOrEmpty(body.CustomerName) || string.IsNullOrEmpty(body.ProductName) || body.Premium <= 0 || body.LifeCover <= 0)
                    return Results.Json(new { IsSuccessful = false, Message = "The customer, product, premium and cover are required.", PolicyId = (string)null });
                return Results.Json(new { IsSuccessful = true, Message = "Policy booked.", PolicyId = state.BookLife(body) });
            });

            MapLifeCertificate(app, "/api/ixnezosol/lifesavingsPdfCert", "Life Savings");
            MapLifeCertificate(app, "/api/ixnezosol/EduPlanPdfCert", "Edu Plan");
            MapLifeCertificate(app, "/api/ixnezosol/InstantPlanPdfCert", "Instant Plan");
        }

        /// <summary>A certificate for a booked policy of the product, made from the booking and mailed to the customer.</summary>
        static void MapLifeCertificate(WebApplication app, string path, string product)
        {
            app.MapPost(path, async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<LifeCertificateRequest>(req);
                var booked = state.LifePolicy(body.PolicyId);
                if (booked == null || booked.ProductName != product || string.IsNullOrEmpty(body.EmailAddress))
                    return Results.Json(new { IsSuccessful = false, Message = $"No booked {product} policy {body.PolicyId} to certify." });
                var certificate = $"{product} certificate\nPolicy Id: {body.PolicyId}\nInsured: {body.CustomerName}\n" +
                                  $"Premium: {booked.Premium:N2} {booked.PaymentFrequency}\nLife cover: {booked.LifeCover:N2}\n" +
                                  $"Policy duration: {booked.PolicyDuration} years\nTotal premium: {booked.TotalPremium:N2}\n" +
                                  string.Concat((booked.Beneficiaries ?? new List<BeneficiaryRecord>()).Select(b => $"Beneficiary: {b.FullName} ({b.Type})\n"));
                state.Mail(body.EmailAddress, $"{product} certificate {body.PolicyId}", certificate);
                return Results.Json(new { IsSuccessful = true, Message = "Certificate sent." });
            });
        }

        /// <summary>The value at the end of each year of yearly premiums paid at its start and grown at the rate.</summary>
        static List<decimal> Projection(decimal annualPremium, int years, decimal rate)
        {
            var values = new List<decimal>();
            var value = 0m;
            for (var year = 1; year <= years; year++)
            {
                value = Math.Round((value + annualPremium) * (1 + rate), 2);
                values.Add(value);
            }
            return values;
        }
    }
}
