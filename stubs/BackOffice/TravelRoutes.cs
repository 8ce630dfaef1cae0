// Stand-in for the insurer's back office (not served here): the travel routes — destinations and
// variants by plan type, the trip's cost from the rate table in the data file, the booking of a
// travel policy and its certificate, mailed to the insured as a plain text document.
using System.Text;

namespace PrideRel.BackOffice
{
    public class TravelDestinationRecord
    {
        public int Id { get; set; }
        public string Destination { get; set; }
        /// <summary>The list the app asks the destination in: 1 for general, 2 for student and 3 for pilgrimage travel.</summary>
        public int PlanType { get; set; }
        /// <summary>What the destination multiplies a variant's daily rate by.</summary>
        public double Loading { get; set; }
    }

    public class TravelBenefit
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class TravelVariantRecord
    {
        public int Id { get; set; }
        public string Variant { get; set; }
        public string PlanCode { get; set; }
        public int PlanType { get; set; }
        public List<int> Destinations { get; set; } = new List<int>();
        /// <summary>The cost of a day's cover for a traveller whose age factor is 1.</summary>
        public double DailyRate { get; set; }
        public List<TravelBenefit> Benefits { get; set; } = new List<TravelBenefit>();
    }

    /// <summary>The factor a traveller's age puts on the rate; an age in no band is not covered.</summary>
    public class TravelAgeRate
    {
        public int MinAge { get; set; }
        public int MaxAge { get; set; }
        public double Factor { get; set; }
    }

    public class TravelCostRequest
    {
        public int DestinationID { get; set; }
        public int Duration { get; set; }
        public string PlanCode { get; set; }
        public int NoOfPerson { get; set; }
        public int TravelInsuranceType { get; set; }
        public List<int> Ages { get; set; } = new List<int>();
    }

    public class TravellerRecord
    {
        public string FullName { get; set; }
    }

    /// <summary>What the back office keeps of the app's booking request: what the booking route checks and the certificate shows.</summary>
    public class TravelBookingRequest
    {
        public string Destination { get; set; }
        public string Variant { get; set; }
        public DateTime CoverStartDate { get; set; }
        public DateTime CoverEndDate { get; set; }
        public double Premium { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PassportNumber { get; set; }
        public string PassportDocument { get; set; }
        public List<TravellerRecord> ExtraTravellers { get; set; } = new List<TravellerRecord>();
    }

    public class TravelCertRequest
    {
        public string PolicyNumber { get; set; }
        public string InsuredName { get; set; }
        public string EmailAddress { get; set; }
    }

    public partial class BackOfficeData
    {
        public List<TravelDestinationRecord> TravelDestinations { get; set; } = new List<TravelDestinationRecord>();
        public List<TravelVariantRecord> TravelVariants { get; set; } = new List<TravelVariantRecord>();
        public List<TravelAgeRate> TravelAgeRates { get; set; } = new List<TravelAgeRate>();
    }

    public partial class BackOfficeState
    {
        readonly Dictionary<string, TravelBookingRequest> _travelPolicies = new Dictionary<string, TravelBookingRequest>();

        /// <summary>Books a travel policy and gives back its new policy number.</summary>
        public string BookTravelPolicy(TravelBookingRequest booking)
        {
            lock (_gate)
            {
                var number = $"TRV/{booking.CoverStartDate:yyyy}/{_travelPolicies.Count + 1:D5}";
                _travelPolicies[number] = booking;
                return number;
            }
        }

        public TravelBookingRequest FindTravelPolicy(string policyNumber)
        {
            lock (_gate) return policyNumber != null && _travelPolicies.TryGetValue(policyNumber, out var booking) ? booking : null;
        }
    }

    public static partial class BackOfficeServer
    {
        // Logical sends no renewable token on these calls: the travel routes are open.
        static void MapTravelRoutes(WebApplication app)
        {
            app.MapGet("/api/ixnezosol/getTravelDestinations/{planTypeId:int}", (int planTypeId, BackOfficeState state) =>
                Results.Json(state.Data.TravelDestinations.Where(d => d.PlanType == planTypeId).Select(d => new { d.Id, d.Destination })));

            app.MapGet("/api/ixnezosol/getTravelVariants", (int planTypeId, int destinationId, BackOfficeState state) =>
                Results.Json(state.Data.TravelVariants.Where(v => v.PlanType == planTypeId && v.Destinations.Contains(destinationId)).Select(v => new { v.Id, v.Variant })));

            app.MapPost("/api/ixnezosol/getTravelCost", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<TravelCostRequest>(req);
                var refusal = TravelCost(body, state.Data, out var cost, out var variant);
                if (refusal != null)
                    return Results.Json(new { IsSuccessful = false, message = refusal, ReturnedObject = (object)null }, statusCode: 400);
                return Results.Json(new
                {
                    IsSuccessful = true,
                    message = "The trip has been priced.",
                    ReturnedObject = new
                    {
                        BenefitName = variant.Benefits.Select(b => b.Name),
                        TravelPlanCost = new[] { new { variant.PlanCode, PlanCost = cost, BenefitValue = variant.Benefits.Select(b => b.Value) } },
                    },
                });
            });

            app.MapPost("/api/ixnezosol/TravelBooking", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<TravelBookingRequest>(req);
                var refusal = string.IsNullOrWhiteSpace(body.FirstName) || string.IsNullOrWhiteSpace(body.LastName) ? "The insured's name is required."
                    : string.IsNullOrWhiteSpace(body.PassportNumber) ? "The passport number is required."
                    : string.IsNullOrWhiteSpace(body.PassportDocument) ? "The passport's data page is required."
                    : null;
                if (refusal != null)
                    return Results.Json(new { IsSuccessful = false, Message = refusal, PolicyNumber = (string)null }, statusCode: 400);
                var number = state.BookTravelPolicy(body);
                return Results.Json(new { IsSuccessful = true, Message = "Travel policy booked.", PolicyNumber = number });
            });

            app.MapPost("/api/ixnezosol/travelCertificate", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<TravelCertRequest>(req);
                var booked = state.FindTravelPolicy(body.PolicyNumber);
                if (booked == null || string.IsNullOrWhiteSpace(body.EmailAddress))
                    return Results.Json("", statusCode: 404);
                state.Mail(body.EmailAddress, $"Travel insurance certificate {body.PolicyNumber}", Certificate(body, booked));
                return Results.Json($"Certificate {body.PolicyNumber} sent to {body.EmailAddress}.");
            });
        }

        /// <summary>
        /// The cost is the variant's daily rate times the destination's loading times the days, for
        /// each traveller times the factor of the traveller's age band, rounded to whole naira.
        /// Gives back why the request cannot be priced, or null.
        /// </summary>
        static string TravelCost(TravelCostRequest body, BackOfficeData data, out double cost, out TravelVariantRecord variant)
        {
            cost = 0;
            variant = data.TravelVariants.FirstOrDefault(v => v.PlanCode == body.PlanCode && v.PlanType == body.TravelInsuranceType);
            var destination = data.TravelDestinations.FirstOrDefault(d => d.Id == body.DestinationID);
            if (variant == null || destination == null || !variant.Destinations.Contains(destination.Id))
                return "The variant is not offered for this destination.";
            if (body.Duration <= 0)
                return "The duration must be at least one day.";
            if (body.Ages == null || body.Ages.Count == 0 || body.Ages.Count != body.NoOfPerson)
                return "Each traveller's age is required.";
            double factors = 0;
            foreach (var age in body.Ages)
            {
                var band = data.TravelAgeRates.FirstOrDefault(r => age >= r.MinAge && age <= r.MaxAge);
                if (band == null)
                    return $"A traveller aged {age} cannot be covered.";
                factors += band.Factor;
            }
            cost = Math.Round(variant.DailyRate * destination.Loading * body.Duration * factors, MidpointRounding.AwayFromZero);
            return null;
        }

        /// <summary>The certificate of the policy as booked, for the insured the request names.</summary>
        static string Certificate(TravelCertRequest body, TravelBookingRequest booked)
        {
            var travellers = new[] { booked.FirstName + " " + booked.LastName }.Concat((booked.ExtraTravellers ?? new List<TravellerRecord>()).Select(t => t.FullName));
            var text = new StringBuilder();
            text.AppendLine("TRAVEL INSURANCE CERTIFICATE");
            text.AppendLine($"Policy number: {body.PolicyNumber}");
            text.AppendLine($"Insured: {body.InsuredName}");
            text.AppendLine($"Passport number: {booked.PassportNumber}");
            text.AppendLine($"Destination: {booked.Destination}");
            text.AppendLine($"Variant: {booked.Variant}");
            text.AppendLine($"Cover: {booked.CoverStartDate:yyyy-MM-dd} to {booked.CoverEndDate:yyyy-MM-dd}");
            text.AppendLine($"Premium: NGN {booked.Premium:N2}");
            text.Append($"Travellers: {string.Join(", ", travellers)}");
            return text.ToString();
        }
    }
}
