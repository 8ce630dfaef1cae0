/*
 * Wraps a set of remote HTTP endpoints for advisors, customers, business units, policy processing,
 * plan quotes and tokens, mail sending, errander and seeker accounts, branches and travel cover,
 * and turns each reply into a typed object. Each method builds a new HttpClient, usually attaches
 * a bearer token, and sends one GET, POST or PUT to a URL taken from IxnezoSolUrls or from
 * BackOfficeSettings.BaseAddress plus a fixed path. Json.NET then parses the response body. Except
 * in the quote method, this happens on both success and failure statuses, so error payloads are
 * read into the type the caller expects. Exceptions from the network, timeouts or unparsable JSON
 * are caught inside each method, and the caller gets back the value created before the request.
 * Most methods read the class's shared Bearer value at call time, so it must hold a usable token
 * first; the token, quote and update methods do not use it.
 */
using PrideRel.Helpers.Logic;
using PrideRel.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PrideRel.Services.Concretes.Managers
{
    public partial class Logical
    {
        /// <summary>
        /// Fetches the advisor list for an agent code by appending the code directly to the
        /// GetAdvisorDetails URL, so code X requests GetAdvisorDetails + X. The result is an empty
        /// list when the request or parsing throws, but a body of JSON null makes the method return
        /// null.
        /// </summary>
        public async Task<List<AdvisorDetailsDto>> GetAdvisorsDetailsByAgentcode(string AgentCode)
        {
            // Starting with an empty list lets callers iterate the result after a timeout or a
            // parse failure without checking for null.
            List<AdvisorDetailsDto> AdvisorResponse = new List<AdvisorDetailsDto>();
            try
            {
                HttpClient clientHelper = new HttpClient();
                // Raises the timeout from the HttpClient default of 100 seconds to five minutes. A
                // reply slower than that surfaces as a cancellation exception, which the catch
                // below absorbs.
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                // The token comes from the class's shared Bearer value as it stands at call time,
                // so a token replaced elsewhere takes effect on the next call.
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                // The agent code is concatenated without URL escaping, so characters such as a
                // slash or question mark in it change the path or start a query string.
                var response = await clientHelper.GetAsync(IxnezoSolUrls.GetAdvisorDetails + AgentCode);
                if (response.IsSuccessStatusCode)
                {
                    // Result waits synchronously for the body once the headers have been awaited.
                    var res = response.Content.ReadAsStringAsync().Result;
                    AdvisorResponse = JsonConvert.DeserializeObject<List<AdvisorDetailsDto>>(res);
                }
                else
                {
                    // A non-success reply is parsed as the same list type. If the server sends an
                    // error object or plain text instead of a JSON array, deserialization throws
                    // and the empty list from above is returned.
                    var res = response.Content.ReadAsStringAsync().Result;
                    AdvisorResponse = JsonConvert.DeserializeObject<List<AdvisorDetailsDto>>(res);
                }
            }
            catch (Exception ex)
            {
                // The message is evaluated and discarded: nothing is logged or rethrown, so
                // callers see failures only as an empty or default result.
                ex.Message.ToString();
            }
            return AdvisorResponse;
        }

        /// <summary>
        /// Looks up one customer by number, appended to the URL as is. After any exception the
        /// caller receives a freshly constructed CustomerDetailsReponse with default field values,
        /// and its type alone does not show that the lookup failed.
        /// </summary>
        public async Task<CustomerDetailsReponse> GetCustomerDetailsByCustomerNumber(string customerNumber)
        {
            CustomerDetailsReponse response = new CustomerDetailsReponse();
            try
            {
                HttpClient client = new HttpClient();
                // Unlike the advisor lookup, this client keeps the default 100 second timeout.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await client.GetAsync(IxnezoSolUrls.getCustomerDetailsByCustomerNumber + customerNumber);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    response = JsonConvert.DeserializeObject<CustomerDetailsReponse>(value);
                }
                else
                {
                    // Error bodies are mapped onto CustomerDetailsReponse as well. Json.NET
                    // ignores unknown properties by default, so only property names that match get
                    // filled and the rest stay at their defaults.
                    var value = res.Content.ReadAsStringAsync().Result;
                    response = JsonConvert.DeserializeObject<CustomerDetailsReponse>(value);
                }
            }
            catch (Exception)
            {
            }
            return response;
        }

        /// <summary>
        /// Takes no parameters and requests the business-unit list from the getSBUDetails URL
        /// unchanged.
        /// </summary>
        public async Task<List<SBUDetails>> GetSBUDetails()
        {
            List<SBUDetails> Response = new List<SBUDetails>();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await client.GetAsync(IxnezoSolUrls.getSBUDetails);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<SBUDetails>>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    // As in the other lookups, a JSON array in an error reply is returned just
                    // like a successful one.
                    Response = JsonConvert.DeserializeObject<List<SBUDetails>>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Builds the URL from the integer code, so sbuCode 12 appends the text "12", and returns
        /// the processing details for that unit.
        /// </summary>
        public async Task<List<PolicyProcessingDetails>> GetPolicyProcessingDetailsBySBU(int sbuCode)
        {
            List<PolicyProcessingDetails> Response = new List<PolicyProcessingDetails>();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                // The integer is turned into text with ToString, and no separator is added, so the
                // URL constant must already end where the code belongs.
                var res = await client.GetAsync(IxnezoSolUrls.getPolicyProcessingDetails + sbuCode.ToString());
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<PolicyProcessingDetails>>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<PolicyProcessingDetails>>(value);
                }
            }
            catch (Exception)
            {
            }
            return Response;
        }

       
        /// <summary>
        /// Retrieves the instant plan credential settings as a TokenRequest using the shared
        /// Bearer. On failure the caller gets an empty TokenRequest rather than null, so its fields
        /// need checking before use.
        /// </summary>
        public async Task<TokenRequest> GetInstantPlanTokenCredentials()
        {
            TokenRequest tokenCredentials = new TokenRequest();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await client.GetAsync(IxnezoSolUrls.tokenCredentials);
                // Success and failure bodies are handled the same way here too.
                if (res.IsSuccessStatusCode)              {
                    var value = res.Content.ReadAsStringAsync().Result;
                    tokenCredentials = JsonConvert.DeserializeObject<TokenRequest>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    tokenCredentials = JsonConvert.DeserializeObject<TokenRequest>(value);
                }
            }
            catch (Exception)
            {
            }
            return tokenCredentials;
        }
        /// <summary>
        /// Obtains a TokenResponse from the MelvetorAPI_token endpoint. It is the only method here
        /// that authenticates with a bearer string declared locally instead of the class's Bearer
        /// field, so changing the shared token has no effect on this call.
        /// </summary>
        public async Task<TokenResponse> GetMelvetorAPIToken()
        {
            TokenResponse response = new TokenResponse();
            try
            {
                // The using block disposes the client when the block ends, including when an
                // exception leaves it for the catch below.
                using (var httpClient = new HttpClient())
                {
                    // This local literal, not the class field, is what the token endpoint receives
                    // in the Authorization header.
                    string bearer = "<API_BEARER_TOKEN>";
                    // Uses the same five-minute timeout as the advisor lookup and the mail calls.
                    httpClient.Timeout = TimeSpan.FromMinutes(5);
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", bearer);
                    var res = await httpClient.GetAsync(IxnezoSolUrls.MelvetorAPI_token);
                    if (res.IsSuccessStatusCode)
                    {
                        var value = res.Content.ReadAsStringAsync().Result;
                        response = JsonConvert.DeserializeObject<TokenResponse>(value);
                    }
                    else
                    {
                        var value = res.Content.ReadAsStringAsync().Result;
                        response = JsonConvert.DeserializeObject<TokenResponse>(value);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return response;
        }
        /// <summary>
        /// Fetches instant plan quotes. Unlike the other methods it has no else branch, and a
        /// failed status never reaches deserialization.
        /// </summary>
        public async Task<List<InstantPlanQuote>> GetInstantPlanQuotes_New(string obj)
        {
            List<InstantPlanQuote> response = new List<InstantPlanQuote>();
            try
            {
                using (var httpClient = new HttpClient())
                {
                    // The parameter itself is sent as the bearer credential, not the shared Bearer
                    // field. Callers must pass a token, for example one obtained from
                    // GetMelvetorAPIToken, rather than a request payload.
                    httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", obj);
                    var res = await httpClient.GetAsync(IxnezoSolUrls.InstanPlanQuoteApi);
                    // Throws HttpRequestException for any status outside 200 to 299, so a failed
                    // status goes straight to the catch and the empty list is returned. The check
                    // on the next line therefore runs only for successful replies.
                    res.EnsureSuccessStatusCode();
                    if (res.IsSuccessStatusCode)
                    {
                        var value = res.Content.ReadAsStringAsync().Result;
                        // A JSON array replaces the empty list, while a JSON null body replaces it
                        // with null.
                        response = JsonConvert.DeserializeObject<List<InstantPlanQuote>>(value); ;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return response;
        }
        /// <summary>
        /// Lists the DSA entries for the given agent code, which is appended to the getDSAsUnderPsS
        /// URL without escaping. An exception leaves the empty list.
        /// </summary>
        public async Task<List<DSAUnderPSS>> GetDSAsUnderPss(string agentCode)
        {
            List<DSAUnderPSS> Response = new List<DSAUnderPSS>();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await client.GetAsync(IxnezoSolUrls.getDSAsUnderPsS + agentCode);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<DSAUnderPSS>>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<DSAUnderPSS>>(value);
                }
            }
            catch (Exception)
            {
            }
            return Response;
        }

        /// <summary>
        /// Posts the benefit request as JSON and returns the parsed max and min benefit response.
        /// An exception leaves a blank getMaxBenefitResponse.
        /// </summary>
        public async Task<getMaxBenefitResponse> GetBenefitResponseAsync(getMaxBenefitRequest request)
        {
            getMaxBenefitResponse response = new getMaxBenefitResponse();
            try
            {
                HttpClient clientHelper = new HttpClient();
                // Json.NET writes public properties under their C# names by default, so those
                // names must match what the endpoint expects. A null request serializes to the
                // text null and is still sent.
                var json = JsonConvert.SerializeObject(request);
                // StringContent with this media type sends a Content-Type of application/json with
                // a utf-8 charset.
                var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await clientHelper.PostAsync(IxnezoSolUrls.MaxAndMinBenefit, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    response = JsonConvert.DeserializeObject<getMaxBenefitResponse>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    response = JsonConvert.DeserializeObject<getMaxBenefitResponse>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return response;
        }

        /// <summary>
        /// Asks the server to send an e-payment mail and returns the JSON boolean it replies with.
        /// A body of true gives true. A body of false, a non-JSON error page, a timeout or any
        /// other exception all give false, so the caller cannot tell these apart.
        /// </summary>
        public async Task<bool> SendEpaymentMail(EpaymentRequest request)
        {
            bool MailSent = false;
            try
            {
                HttpClient clientHelper = new HttpClient();
                // The longer timeout gives the server time to finish sending the mail before it
                // replies.
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await clientHelper.PostAsync(IxnezoSolUrls.EpaymentMail, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    // A failed status whose body is still a JSON boolean is taken as is, so a body
                    // of true under an error status still reports success.
                    MailSent = JsonConvert.DeserializeObject<bool>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return MailSent;
        }

        /// <summary>
        /// Follows the same flow as SendEpaymentMail, but posts a FeedbackRequest to the
        /// FeedbackMail endpoint. It also returns false for every failure, whatever its cause.
        /// </summary>
        public async Task<bool> SendFeedbackMail(FeedbackRequest request)
        {
            bool MailSent = false;
            try
            {
                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await clientHelper.PostAsync(IxnezoSolUrls.FeedbackMail, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    // As with the e-payment mail, the body rather than the status decides the
                    // result.
                    MailSent = JsonConvert.DeserializeObject<bool>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return MailSent;
        }

        /// <summary>
        /// Registers an errander by posting the model to BaseAddress followed by
        /// "/erranders/register". The server's Errander reply is returned, and on an exception a
        /// blank Errander is returned instead.
        /// </summary>
        public async Task<Errander> RegisterErrander(Errander request)
        {
            Errander erranderRes = new Errander();
            try
            {
                HttpClient clientHelper = new HttpClient();
                // The path begins with a slash, so BaseAddress is expected without a trailing one.
                // One that ends in a slash produces a double slash in the URL.
                string regUrl = Helpers.BackOfficeSettings.BaseAddress + "/erranders/register";
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await clientHelper.PostAsync(regUrl, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    erranderRes = JsonConvert.DeserializeObject<Errander>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    // A rejected registration still yields an Errander built from the error body,
                    // with unmatched fields left at their defaults.
                    erranderRes = JsonConvert.DeserializeObject<Errander>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return erranderRes;
        }

        /// <summary>
        /// Same flow as RegisterErrander, posting a Seeker to BaseAddress plus "/seekers/register"
        /// and parsing the reply as a Seeker.
        /// </summary>
        public async Task<Seeker> RegisterSeeker(Seeker request)
        {
            Seeker seekRes = new Seeker();
            try
            {
                HttpClient clientHelper = new HttpClient();
                // Relies on the same BaseAddress convention as the errander paths, with no
                // trailing slash.
                string regUrl = Helpers.BackOfficeSettings.BaseAddress + "/seekers/register";
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await clientHelper.PostAsync(regUrl, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    seekRes = JsonConvert.DeserializeObject<Seeker>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    seekRes = JsonConvert.DeserializeObject<Seeker>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return seekRes;
        }

        /// <summary>
        /// Logs an errander in by posting the sign-in model to "/erranders/login". On success the
        /// reply is the Errander record. On a failed status the error body is mapped onto Errander
        /// as well, so a returned object does not by itself mean the login succeeded.
        /// </summary>
        public async Task<Errander> LoginErrander(ErranderSignInModel request)
        {
            Errander Response = new Errander();
            try
            {
                HttpClient clientHelper = new HttpClient();
                string logInUrl = Helpers.BackOfficeSettings.BaseAddress + "/erranders/login";
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer); ;
                var res = await clientHelper.PostAsync(logInUrl, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Errander>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Errander>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Posts the same ErranderSignInModel type used by the errander login, but to
        /// "/seekers/login", and maps the reply onto Seeker.
        /// </summary>
        public async Task<Seeker> LoginSeeker(ErranderSignInModel request)
        {
            Seeker Response = new Seeker();
            try
            {
                HttpClient clientHelper = new HttpClient();
                string logInUrl = Helpers.BackOfficeSettings.BaseAddress + "/seekers/login";
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await clientHelper.PostAsync(logInUrl, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Seeker>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Seeker>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Updates a seeker with a PUT whose path is "/seekers/" followed by the request's
        /// EmailAddress. An EmailAddress of x gives a path ending in /seekers/x, and a null
        /// EmailAddress concatenates as empty, so the PUT goes to "/seekers/" itself.
        /// </summary>
        public async Task<Seeker> UpdateSeeker(Seeker request)
        {
            Seeker Response = new Seeker();
            try
            {
                HttpClient clientHelper = new HttpClient();
                // Despite its name, this holds the update path prefix, not a login URL.
                string logInUrl = Helpers.BackOfficeSettings.BaseAddress + "/seekers/";
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                // This client sets no Authorization header, unlike the register and login calls. A
                // null request throws here when EmailAddress is read, and the catch then returns a
                // blank Seeker.
                var res = await clientHelper.PutAsync(logInUrl + request.EmailAddress, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Seeker>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Seeker>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Mirror of UpdateSeeker for erranders: a PUT to "/erranders/" plus EmailAddress, with no
        /// bearer token and the reply parsed as Errander.
        /// </summary>
        public async Task<Errander> UpdateErrander(Errander request)
        {
            Errander Response = new Errander();
            try
            {
                HttpClient clientHelper = new HttpClient();
                string logInUrl = Helpers.BackOfficeSettings.BaseAddress + "/erranders/";
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                // The email is appended without escaping, so the server receives it exactly as
                // stored in the model.
                var res = await clientHelper.PutAsync(logInUrl + request.EmailAddress, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Errander>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<Errander>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Fetches branches for a numeric type appended to the getBranches URL. They come back
        /// wrapped in a SyncDataSample object rather than as a list, and a blank one is returned on
        /// an exception.
        /// </summary>
        public async Task<SyncDataSample> GetBranches(int type)
        {
            SyncDataSample Response = new SyncDataSample();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await client.GetAsync(IxnezoSolUrls.getBranches + type.ToString());
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(value);
                }
            }
            catch (Exception)
            {
            }
            return Response;
        }

        /// <summary>
        /// Returns the travel destinations for a plan type id appended to the URL. An empty list
        /// means a failure or a server reply of an empty array.
        /// </summary>
        public async Task<List<TravelDestinations>> GetTravelDestinations(int planTypeId)
        {
            List<TravelDestinations> Response = new List<TravelDestinations>();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await client.GetAsync(IxnezoSolUrls.getTravelDestinations + planTypeId.ToString());
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<TravelDestinations>>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<TravelDestinations>>(value);
                }
            }
            catch (Exception)
            {
            }
            return Response;
        }

        /// <summary>
        /// Returns travel variants for a plan type and destination pair. The caller gets an empty
        /// list on an exception, or null if the body is JSON null.
        /// </summary>
        public async Task<List<TravelVariants>> GetTravelVariants(int planTypeId, int destinationId)
        {
            List<TravelVariants> Response = new List<TravelVariants>();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                // This code writes the query string itself, so the URL constant must end with the
                // separator that precedes it. For plan 2 and destination 5 the appended text is
                // "planTypeId=2&destinationId=5".
                var res = await client.GetAsync(IxnezoSolUrls.getTravelVariants + "planTypeId=" + planTypeId.ToString() +"&destinationId=" + destinationId.ToString());
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<TravelVariants>>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<TravelVariants>>(value);
                }
            }
            catch (Exception)
            {
            }
            return Response;
        }

        /// <summary>
        /// Posts the travel cost request and returns the priced TravelCostResponse. On failure the
        /// caller gets a blank response object, so a zero cost there can also mean no reply was
        /// parsed.
        /// </summary>
        public async Task<TravelCostResponse> TravelCostAsync(TravelCostRequestModel request)
        {
            TravelCostResponse Response = new TravelCostResponse();
            try
            {
                HttpClient httpClient = new HttpClient();
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await httpClient.PostAsync(IxnezoSolUrls.getTravelCost, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<TravelCostResponse>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<TravelCostResponse>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Submits a travel booking as JSON and reads the reply, success or failure, as an
        /// AutoGoResponse. A blank one is returned if anything throws.
        /// </summary>
        public async Task<AutoGoResponse> TravelBookingAsync(TravelBookingRequest request)
        {
            AutoGoResponse Response = new AutoGoResponse();
            try
            {
                HttpClient httpClient = new HttpClient();
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await httpClient.PostAsync(IxnezoSolUrls.TravelBooking, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<AutoGoResponse>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<AutoGoResponse>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Requests the travel certificate and its mail and returns the string the server sends
        /// back. string.Empty means an exception occurred.
        /// </summary>
        public async Task<string> TravelCertificateAndMailAsync(TravelCertRequest request)
        {
            string Response = string.Empty;
            try
            {
                HttpClient httpClient = new HttpClient();
                var json = JsonConvert.SerializeObject(request);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await httpClient.PostAsync(IxnezoSolUrls.travelCertificate, content);
                if (res.IsSuccessStatusCode)
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    // DeserializeObject<string> expects a quoted JSON string, so a body of "ok" in
                    // quotes yields ok. An unquoted text body throws, and string.Empty is
                    // returned.
                    Response = JsonConvert.DeserializeObject<string>(value);
                }
                else
                {
                    var value = res.Content.ReadAsStringAsync().Result;
                    // An error reply that is a quoted JSON string is returned just like a success,
                    // so callers cannot tell the two apart from the value alone.
                    Response = JsonConvert.DeserializeObject<string>(value);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return Response;
        }
    }

}
