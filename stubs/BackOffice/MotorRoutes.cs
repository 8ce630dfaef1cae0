// Stand-in for the insurer's back office (not served here) for the motor routes: vehicle makes,
// models and values, the motor summary PDF, quote ids and their mail, cases and the case-id mail,
// PayStack payment start and verification, payment records, policy certificates and AutoGo
// bookings. Every answer is worked out from the request and what the state holds.
using System.Text;
using System.Text.Json;

namespace PrideRel.BackOffice
{
    public class VehicleModelRecord : ReferenceItem
    {
        /// <summary>The value of a new vehicle of this model.</summary>
        public double NewValue { get; set; }
    }

    public partial class BackOfficeData
    {
        public List<ReferenceItem> VehicleMakes { get; set; } = new List<ReferenceItem>();
        public List<VehicleModelRecord> VehicleModels { get; set; } = new List<VehicleModelRecord>();
        /// <summary>The share of the new value a vehicle loses each year of its age.</summary>
        public double VehicleDepreciation { get; set; }
        /// <summary>The least share of the new value a vehicle keeps, however old.</summary>
        public double VehicleResidual { get; set; }
        /// <summary>How far either side of the value the accepted range reaches.</summary>
        public double VehicleValueMargin { get; set; }
        public double AutoGoPremium { get; set; }
    }

    public class VehicleValueRequest { public string VehicleMake { get; set; } public string VehicleModel { get; set; } public string VehicleYear { get; set; } }
    public class MotorPdfRequest : Dictionary<string, object> { }
    public class QuoteRequest { public string AgentCode { get; set; } public string Amount { get; set; } public string Email { get; set; } public string Surname { get; set; } public string OtherNames { get; set; } public string PolicyType { get; set; } }
    public class QuoteMailRequest { public string CustomerName { get; set; } public string EmailAddress { get; set; } public string PolicyName { get; set; } public string QuoteId { get; set; } }
    public class CaseVariableRecord { public string VariableName { get; set; } public string VariableValue { get; set; } }
    public class CaseFileRecord { public string FieldName { get; set; } public string FileName { get; set; } public string FileContent { get; set; } }
    public class CaseFileVariableRecord { public string FileVariableName { get; set; } public List<List<CaseFileRecord>> VariableValues { get; set; } }
    public class CaseVariablesRecord { public List<CaseVariableRecord> caseVariable { get; set; } public List<CaseFileVariableRecord> fileVariables { get; set; } }
    public class CaseRequest { public string name { get; set; } public string pro_uid { get; set; } public CaseVariablesRecord caseVariables { get; set; } }
    public class CaseMailRequest { public string AgentName { get; set; } public string AgentEmail { get; set; } public string CaseId { get; set; } public string CustomerNumber { get; set; } public string ProductClass { get; set; } public string ProductType { get; set; } }
    public class PaymentStartRequest { public string Email { get; set; } public string Amount { get; set; } }
    public class PaymentVerifyRequest { public string Reference { get; set; } }
    public class PaymentRecord { public string Reference { get; set; } public string Amount { get; set; } public string AgentCode { get; set; } public string CustomerNumber { get; set; } public string PolicyType { get; set; } public string QuoteId { get; set; } }
    public class CertificateRequest : Dictionary<string, object> { }
    public class AutoGoRequest { public string AgentCode { get; set; } public string FullName { get; set; } public string Email { get; set; } public string VehicleMake { get; set; } public string VehicleModel { get; set; } public string VehicleYear { get; set; } public string RegistrationNumber { get; set; } public string ChassisNumber { get; set; } public string StartDate { get; set; } public string DriversLicense { get; set; } public string Premium { get; set; } }

    public partial class BackOfficeState
    {
        readonly Dictionary<string, string> _quotes = new Dictionary<string, string>();          // quote id -> amount
        readonly Dictionary<string, CaseRequest> _cases = new Dictionary<string, CaseRequest>();
        readonly Dictionary<string, string> _payments = new Dictionary<string, string>();        // reference -> amount (kobo)
        readonly List<PaymentRecord> _paymentRecords = new List<PaymentRecord>();
        readonly Dictionary<string, object> _policies = new Dictionary<string, object>();
        int _serial;

        /// <summary>A new number, unique while the stand-in runs.</summary>
        public int NextSerial() => Interlocked.Increment(ref _serial);

        public string AddQuote(string amount) { var id = $"QT{DateTime.UtcNow:yyMMdd}{NextSerial():D5}"; lock (_gate) _quotes[id] = amount; return id; }
        /// <summary>A case made here, as the app posted it, or null.</summary>
        public CaseRequest Case(string id) { lock (_gate) return id != null && _cases.TryGetValue(id, out var found) ? found : null; }
        public string AddCase(CaseRequest request) { var id = (100000 + NextSerial()).ToString(); lock (_gate) { _cases[id] = request; Data.OnboardingCases.Add(new OnboardingCaseRecord { CaseId = id, Status = "Pending" }); } return id; }
        public string StartPayment(string amount) { var reference = $"PSK{Guid.NewGuid():N}".Substring(0, 19); lock (_gate) _payments[reference] = amount; return reference; }
        public bool IsStartedPayment(string reference) { lock (_gate) return reference != null && _payments.ContainsKey(reference); }
        public void RecordPayment(PaymentRecord record) { lock (_gate) _paymentRecords.Add(record); }
        public string AddPolicy(string prefix, object request) { var id = $"{prefix}/{DateTime.UtcNow:yyyy}/{NextSerial():D6}"; lock (_gate) _policies[id] = request; return id; }
        /// <summary>What a policy was issued for: the motor or AutoGo request, or for a paid quote what its case holds; or null.</summary>
        public object Policy(string id)
        {
            lock (_gate) if (id != null && _policies.TryGetValue(id, out var request)) return request;
            return QuotePolicy(id);
        }

        /// <summary>The vehicle, premium and cover of the pay-later case made for the paid quote a policy was issued for, or null.</summary>
        object QuotePolicy(string id)
        {
            string quote;
            lock (_prospectGate) quote = _paidQuotePolicies.FirstOrDefault(p => p.Value == id).Key;
            CaseRequest found;
            lock (_gate) found = quote == null ? null : _cases.Values.FirstOrDefault(c => Variable(c, "enterQuoteId") == quote);
            if (found == null) return null;
            int.TryParse(Variable(found, "carMakeInitiationForm"), out var make);
            int.TryParse(Variable(found, "carModelInitiationForm"), out var model);
            decimal.TryParse(Variable(found, "amountExpected"), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var premium);
            string Date(string name) => DateTime.TryParse(Variable(found, name), out var date) ? date.ToString("MM/dd/yyyy") : null;
            return new
            {
                VehicleMake = Data.VehicleMakes.FirstOrDefault(m => m.Id == make)?.Name,
                VehicleModel = Data.VehicleModels.FirstOrDefault(m => m.Id == model)?.Name,
                VehicleYear = Variable(found, "yearOfMakeInitiationForm"),
                RegistrationNumber = Variable(found, "plateNumber"),
                ChassisNumber = Variable(found, "chassisNumber"),
                Premium = "NGN " + premium.ToString("N0"),
                StartDate = Date("insuranceStartDate"),
                EndDate = Date("insuranceEndDate"),
            };
        }

        static string Variable(CaseRequest request, string name) => request.caseVariables.caseVariable.FirstOrDefault(v => v.VariableName == name)?.VariableValue;

        /// <summary>The amount of a quote made here, or null.</summary>
        public string QuoteAmount(string id) { lock (_gate) return id != null && _quotes.TryGetValue(id, out var amount) ? amount : null; }
    }

    public static partial class BackOfficeServer
    {
        /// <summary>A plain text document made from the fields, in base64 as a PDF would travel.</summary>
        static string Document(string title, IEnumerable<KeyValuePair<string, object>> fields)
        {
            var text = new StringBuilder(title).Append('\n');
            foreach (var field in fields)
                text.Append(field.Key).Append(": ").Append(field.Value).Append('\n');
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text.ToString()));
        }

        static void MapMotorRoutes(WebApplication app)
        {
            app.MapGet("/api/ixnezosol/getVehicleMakes", (BackOfficeState state) => List(state.Data.VehicleMakes));
            app.MapGet("/api/ixnezosol/getVehicleModels/{make:int}", (int make, BackOfficeState state) => List(state.Data.VehicleModels.Where(m => m.Parent == make)));

            // The value of a new vehicle less a share for each year of its age, never below the residual share.
            app.MapPost("/api/ixnezosol/getVehicleValue", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<VehicleValueRequest>(req);
                var make = state.Data.VehicleMakes.FirstOrDefault(m => string.Equals(m.Name, body.VehicleMake, StringComparison.OrdinalIgnoreCase));
                var model = make == null ? null : state.Data.VehicleModels.FirstOrDefault(m => m.Parent == make.Id && string.Equals(m.Name, body.VehicleModel, StringComparison.OrdinalIgnoreCase));
                if (model == null || !int.TryParse(body.VehicleYear, out var year) || year > DateTime.Today.Year)
                    return Results.Json(new { IsSuccessful = false, Message = "This vehicle cannot be valued.", VehicleValue = 0.0, MinValue = 0.0, MaxValue = 0.0 });
                var age = DateTime.Today.Year - year;
                var value = Math.Round(model.NewValue * Math.Max(state.Data.VehicleResidual, 1 - state.Data.VehicleDepreciation * age));
                return Results.Json(new
                {
                    IsSuccessful = true, Message = "",
                    VehicleValue = value,
                    MinValue = Math.Round(value * (1 - state.Data.VehicleValueMargin)),
                    MaxValue = Math.Round(value * (1 + state.Data.VehicleValueMargin)),
                });
            });

            app.MapPost("/api/ixnezosol/generateMotorSummaryPdf", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<MotorPdfRequest>(req);
                if (!body.TryGetValue("CapturedSignature", out var signature) || string.IsNullOrEmpty(signature?.ToString()))
                    return Results.Json(new { IsSuccessful = false, Message = "The client's signature is missing.", Document = (string)null });
                return Results.Json(new { IsSuccessful = true, Message = "", Document = Document("Motor Summary", body.Where(f => f.Key != "CapturedSignature")) });
            });

            app.MapPost("/api/ixnezosol/GetQuote", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<QuoteRequest>(req);
                if (state.FindByCode(body.AgentCode) == null || !double.TryParse(body.Amount, out var amount) || amount <= 0)
                    return Results.Json(new { QuoteId = (string)null }, statusCode: 400);
                return Results.Json(new { body.AgentCode, body.Amount, body.Email, body.Surname, body.OtherNames, body.PolicyType, QuoteId = state.AddQuote(body.Amount) });
            });

            app.MapPost("/api/ixnezosol/QuoteIdMail", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<QuoteMailRequest>(req);
                if (string.IsNullOrEmpty(body.EmailAddress) || string.IsNullOrEmpty(body.QuoteId)) return Results.Json(false);
                state.Mail(body.EmailAddress, $"Your {body.PolicyName} quote {body.QuoteId}",
                    $"Dear {body.CustomerName},\n\nYour quote id for {body.PolicyName} is {body.QuoteId}. Quote it when you pay.");
                return Results.Json(true);
            });

            app.MapPost("/api/dorvano/customerOnboardingCase", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<CaseRequest>(req);
                if (string.IsNullOrEmpty(body.pro_uid) || body.caseVariables?.caseVariable == null || body.caseVariables.caseVariable.Count == 0)
                    return Results.Json(new { app_number = (string)null, error = new { message = "The case has no process or variables." } }, statusCode: 400);
                return Results.Json(new { app_number = state.AddCase(body), error = (object)null });
            });

            app.MapPost("/api/ixnezosol/sendBookingcaseId", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<CaseMailRequest>(req);
                if (string.IsNullOrEmpty(body.AgentEmail) || string.IsNullOrEmpty(body.CaseId)) return Results.Json(false);
                state.Mail(body.AgentEmail, $"Case {body.CaseId} created",
                    $"Dear {body.AgentName},\n\nCase {body.CaseId} has been created for the {body.ProductClass} {body.ProductType} booking of customer {body.CustomerNumber}.");
                return Results.Json(true);
            });

            app.MapPost("/api/ixnezosol/InitiatePayStackPaymentTest", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<PaymentStartRequest>(req);
                if (string.IsNullOrEmpty(body.Email) || !long.TryParse(body.Amount, out var kobo) || kobo <= 0)
                    return Results.Json(new { Status = false, Message = "An email and an amount are required." }, statusCode: 400);
                var reference = state.StartPayment(body.Amount);
                return Results.Json(new { Status = true, Message = "Authorization URL created", AuthorizationUrl = $"{req.Scheme}://{req.Host}/pay/{reference}", Reference = reference });
            });

            // Unpaid unless a test marked the reference paid.
            app.MapPost("/api/ixnezosol/VerifyPayStackPaymentTest", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<PaymentVerifyRequest>(req);
                if (!state.IsStartedPayment(body.Reference))
                    return Results.Json(new { Status = false, Message = "No such payment.", body.Reference });
                var paid = state.IsPaid(body.Reference);
                return Results.Json(new { Status = paid, Message = paid ? "Payment successful" : "Payment not completed", body.Reference });
            });

            app.MapPost("/api/ixnezosol/InsertPaymentDetails", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<PaymentRecord>(req);
                if (!state.IsPaid(body.Reference)) return Results.Json(false);
                state.RecordPayment(body);
                return Results.Json(true);
            });

            // Issues the policy and mails its certificate to the customer. A policy issued here, or for
            // a paid quote, is certified again from what it was issued for, with no payment reference.
            app.MapPost("/api/ixnezosol/generalBizPdfCert", async (HttpRequest req, BackOfficeState state) =>
            {
                if (AgentFor(req, state) == null) return Results.Unauthorized();
                var body = await Read<CertificateRequest>(req);
                var issued = body.TryGetValue("PolicyId", out var i) && !string.IsNullOrEmpty(i?.ToString()) ? i.ToString() : null;
                var held = state.Policy(issued);
                var reference = body.TryGetValue("PaymentReference", out var r) ? r?.ToString() : null;
                if (held == null && !state.IsPaid(reference))
                    return Results.Json(new { IsSuccessful = false, Message = "The premium has not been paid.", PolicyNumber = (string)null, Document = (string)null });
                if (held != null)
                    foreach (var field in JsonSerializer.SerializeToElement(held, held.GetType()).EnumerateObject())
                        if (!body.TryGetValue(field.Name, out var given) || string.IsNullOrEmpty(given?.ToString())) body[field.Name] = field.Value;
                // A certificate sent again is for the policy already issued.
                var policy = issued ?? state.AddPolicy("MTR", body);
                var fields = new[] { new KeyValuePair<string, object>("PolicyNumber", policy) }.Concat(body);
                var email = body.TryGetValue("EmailAddress", out var e) ? e?.ToString() : null;
                if (!string.IsNullOrEmpty(email))
                    state.Mail(email, $"Your policy certificate {policy}", string.Join("\n", fields.Select(f => $"{f.Key}: {f.Value}")));
                return Results.Json(new { IsSuccessful = true, Message = "", PolicyNumber = policy, Document = Document("Policy Certificate", fields) });
            });

            app.MapPost("/api/ixnezosol/AutoGoBooking", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<AutoGoRequest>(req);
                if (state.FindByCode(body.AgentCode) == null || string.IsNullOrEmpty(body.ChassisNumber) || string.IsNullOrEmpty(body.RegistrationNumber)
                    || string.IsNullOrEmpty(body.DriversLicense) || !DateTime.TryParse(body.StartDate, out var start) || start < DateTime.Today)
                    return Results.Json(new { IsSuccessful = false, Message = "The booking needs the agent, the vehicle's numbers, a driver's license and a start date from today.", PolicyNumber = (string)null, Premium = (string)null });
                // The premium charged is kept with the policy, for its certificate.
                body.Premium = "NGN " + state.Data.AutoGoPremium.ToString("N0");
                var policy = state.AddPolicy("AGO", body);
                return Results.Json(new { IsSuccessful = true, Message = "", PolicyNumber = policy, Premium = state.Data.AutoGoPremium.ToString("0") });
            });
        }
    }
}
