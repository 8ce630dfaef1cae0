// Stand-in for the insurer's back office (not served here): the referral-link, e-forms,
// e-marketing and paper-FNA routes — link base addresses and e-forms from the data file, values
// encrypted with a key made at start, paper FNAs kept in memory, and every mail to the outbox.
using System.Security.Cryptography;
using System.Text;

namespace PrideRel.BackOffice
{
    public class EformsProduct
    {
        public string ProductName { get; set; }
        public string FormPath { get; set; }
    }

    public class ReferralLinkMailRequest { public string CustomerName { get; set; } public string EmailAddress { get; set; } public string AgentName { get; set; } public string ReferralLink { get; set; } }
    public class EformLinkMailRequest { public string FirstName { get; set; } public string LastName { get; set; } public string EmailAddress { get; set; } public string FormName { get; set; } public string FormLink { get; set; } }
    public class EmarketingMailRequest { public string CustomerName { get; set; } public string EmailAddress { get; set; } public string PolicyType { get; set; } public string AgentName { get; set; } }
    public class PaperFnaMailRequest { public string CustomerName { get; set; } public string EmailAddress { get; set; } public DateTime DateUploaded { get; set; } public string AgentCode { get; set; } }

    public class PaperFnaRecord
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public DateTime DateUploaded { get; set; }
        public string AgentCode { get; set; }
        public string FileName { get; set; }
        public byte[] PaperFnaImage { get; set; }
    }

    public partial class BackOfficeData
    {
        public string ReferralLinkBaseUrl { get; set; }
        public string EformsBaseUrl { get; set; }
        public List<EformsProduct> EformsProducts { get; set; } = new List<EformsProduct>();
    }

    public partial class BackOfficeState
    {
        readonly byte[] _valueKey = RandomNumberGenerator.GetBytes(32);
        readonly List<PaperFnaRecord> _paperFnas = new List<PaperFnaRecord>();

        /// <summary>The value AES-encrypted with this back office's key, URL-safe base64.</summary>
        public string Encrypt(string value)
        {
            using var aes = Aes.Create();
            aes.Key = _valueKey;
            var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray()).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        public void AddPaperFna(PaperFnaRecord record)
        {
            lock (_gate) _paperFnas.Add(record);
        }

        public List<PaperFnaRecord> PaperFnas
        {
            get { lock (_gate) return _paperFnas.ToList(); }
        }
    }

    public static partial class BackOfficeServer
    {
        static bool Blank(params string[] values) => values.Any(string.IsNullOrWhiteSpace);

        static void MapFormsRoutes(WebApplication app)
        {
            // None of these calls renews its token in the app: the routes are open.
            app.MapGet("/api/ixnezosol/getReferralLinkBaseUrl", (BackOfficeState state) => Results.Json(new { BaseUrl = state.Data.ReferralLinkBaseUrl }));
            app.MapGet("/api/ixnezosol/getEformsLinkBaseUrl", (BackOfficeState state) => Results.Json(new { BaseUrl = state.Data.EformsBaseUrl }));
            app.MapGet("/api/ixnezosol/getEFormsProducts", (BackOfficeState state) => Results.Json(state.Data.EformsProducts));
            app.MapGet("/api/ixnezosol/encryptValue/{value}", (string value, BackOfficeState state) => Results.Json(new { EncryptedValue = state.Encrypt(value) }));

            app.MapPost("/api/ixnezosol/ReferralLinkMail", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<ReferralLinkMailRequest>(req);
                if (Blank(body.EmailAddress, body.ReferralLink))
                    return Results.Json(false, statusCode: 400);
                state.Mail(body.EmailAddress, "Your referral link",
                    $"Dear {body.CustomerName},\n\n{body.AgentName} has sent you a link to buy your insurance online:\n{body.ReferralLink}");
                return Results.Json(true);
            });

            app.MapPost("/api/ixnezosol/EformLinkMail", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<EformLinkMailRequest>(req);
                if (Blank(body.EmailAddress, body.FormLink))
                    return Results.Json(false, statusCode: 400);
                state.Mail(body.EmailAddress, $"Your {body.FormName}",
                    $"Dear {body.FirstName} {body.LastName},\n\nPlease fill in the {body.FormName} online:\n{body.FormLink}");
                return Results.Json(true);
            });

            app.MapPost("/api/ixnezosol/EmarketingMail", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<EmarketingMailRequest>(req);
                if (Blank(body.EmailAddress, body.PolicyType))
                    return Results.Json(false, statusCode: 400);
                state.Mail(body.EmailAddress, $"{body.PolicyType}: cover made for you",
                    $"Dear {body.CustomerName},\n\nHere is what {body.PolicyType} offers you. Your agent {body.AgentName} will be glad to help you take it up.");
                return Results.Json(true);
            });

            app.MapPost("/api/ixnezosol/InsertPaperFnaIntoDB", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<PaperFnaRecord>(req);
                if (Blank(body.FirstName, body.LastName, body.EmailAddress) || body.PaperFnaImage == null || body.PaperFnaImage.Length == 0)
                    return Results.Json(false, statusCode: 400);
                state.AddPaperFna(body);
                return Results.Json(true);
            });

            // Mails the customer only for a paper FNA this back office holds for that address.
            app.MapPost("/api/ixnezosol/PaperFNAMail", async (HttpRequest req, BackOfficeState state) =>
            {
                var body = await Read<PaperFnaMailRequest>(req);
                var fna = state.PaperFnas.LastOrDefault(f => string.Equals(f.EmailAddress, body.EmailAddress, StringComparison.OrdinalIgnoreCase));
                if (fna == null)
                    return Results.Json(false, statusCode: 404);
                state.Mail(fna.EmailAddress, "Your financial needs analysis",
                    $"Dear {body.CustomerName},\n\nWe have received your signed financial needs analysis ({fna.FileName}, {fna.PaperFnaImage.Length} bytes), uploaded on {fna.DateUploaded:yyyy-MM-dd} by agent {fna.AgentCode}.");
                return Results.Json(true);
            });
        }
    }
}
