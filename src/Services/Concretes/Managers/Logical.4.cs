/*
 * Wraps a set of back-office HTTP endpoints, whose addresses come from IxnezoSolUrls, as async
 * methods on the partial Logical class. Each method builds its own HttpClient, sends its argument
 * as a JSON body with Newtonsoft or issues a GET, and parses the response body into the return
 * type. Most methods attach the shared Bearer token, and most parse the body the same way whatever
 * the status code. Exceptions are caught inside every method, so callers get a default value, or a
 * response whose Message carries the error text, rather than a throw. The payment and booking
 * methods share one more step: on a 401 they load the agent record through GetLastAgent, exchange
 * its encrypted details for a new token through TokenGeneration, save it with _agentRepository and
 * post once more.
 */
using PrideRel.Extensions;
using PrideRel.Helpers;
using PrideRel.Helpers.Logic;
using PrideRel.Models;
using PrideRel.Services.Concretes.Repositories;
using PrideRel.Services.Contracts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;


namespace PrideRel.Services.Concretes.Managers
{
    public partial class Logical
    {
        /// <summary>
        /// Posts the referral request as JSON and returns the back office's boolean answer. It
        /// returns false when the call throws or when the body cannot be read as a JSON boolean,
        /// because both cases end in the catch below.
        /// </summary>
        public async Task<bool> SendReferralLinkMail(ReferralLinkRequest request)
        {
            // The starting value is what gets returned whenever the try block fails before a body
            // has been parsed.
            var MailSent = false;

            try
            {
                // Ten minutes replaces the HttpClient default of 100 seconds, so the caller can
                // wait up to that long on a slow mail endpoint before a timeout lands in the
                // catch.
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                // The whole request object is serialized with Newtonsoft's default settings, so
                // property names go out as they are declared on ReferralLinkRequest.
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // Bearer is read from the class when the call is made, so it carries whatever
                // token the class holds at that moment.
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.ReferralLinkMail, content);

                // Both branches parse the body in the same way, so the status code does not decide
                // the result. A 400 whose body is true still returns true, and a body that is not
                // a JSON boolean, such as an HTML error page, throws in the parser and leaves
                // false.
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                // The message is read and thrown away. The exception goes no further, so the
                // caller sees only the starting value.
                ex.Message.ToString();
            }

            return MailSent;
        }

        /// <summary>
        /// Posts the agent's token record to the insert endpoint and returns its boolean answer,
        /// following the same rules as SendReferralLinkMail: the body decides the result whatever
        /// the status, and a throw gives false.
        /// </summary>
        public async Task<bool> InsertAgentAuthTokenIntoDB(AgentAuth request)
        {
            var Inserted = false;

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.InsertAgentAuthTokenIntoDB, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Inserted = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Inserted = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Inserted;
        }

        /// <summary>
        /// Removes the agent's token record through a POST, not an HTTP DELETE. The same AgentAuth
        /// shape is sent as for the insert, and the boolean answer follows the same rules.
        /// </summary>
        public async Task<bool> DeleteAgentAuthTokenIntoDB(AgentAuth request)
        {
            var Deleted = false;

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.DeleteAgentAuthTokenIntoDB, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Deleted = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Deleted = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Deleted;
        }

        /// <summary>
        /// Asks the back office to check an agent token and returns its AgentAuthResponse. If the
        /// call throws, the caller gets a new, unfilled AgentAuthResponse rather than null.
        /// </summary>
        public async Task<AgentAuthResponse> ValidateAgentAuthToken(AgentAuth request)
        {
            var AgentAuthResponse = new AgentAuthResponse();

            try
            {
                // No timeout is set here, so the HttpClient default of 100 seconds applies, unlike
                // the ten-minute calls around it.
                var clientHelper = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.ValidateAgentAuthToken, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // A refusal body is parsed into the same type as a success, so the caller
                    // tells them apart by the fields of AgentAuthResponse and not by the HTTP
                    // status.
                    AgentAuthResponse = JsonConvert.DeserializeObject<AgentAuthResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    AgentAuthResponse = JsonConvert.DeserializeObject<AgentAuthResponse>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return AgentAuthResponse;
        }

        /// <summary>
        /// Posts an eform request to the mail endpoint and returns the boolean answer, with the
        /// same status-blind parsing and false on any throw.
        /// </summary>
        public async Task<bool> SendEformLinkMail(EformRequest request)
        {
            var MailSent = false;

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.EformLinkMail, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return MailSent;
        }

        /// <summary>
        /// Posts a PaperFna record to the insert endpoint and returns the boolean answer from the
        /// body, or false if anything throws.
        /// </summary>
        public async Task<bool> InsertPaperFnaIntoDB(PaperFna request)
        {
            var Inserted = false;

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.InsertPaperFnaIntoDB, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Inserted = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Inserted = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Inserted;
        }

        /// <summary>
        /// Posts a token registration and hands back the raw HttpResponseMessage, leaving the
        /// checks on status and body to the caller.
        /// </summary>
        public async Task<HttpResponseMessage> BearerTokenRegister(RegisterToken request)
        {
            // If the post throws, this message is returned, with a failure status rather than the
            // default 200 OK, so callers do not take a post that never arrived for success.
            var response = new HttpResponseMessage(HttpStatusCode.ServiceUnavailable);
            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                // No Authorization header is set on this client, so the request goes out with only
                // its JSON body.
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // When the post returns, its message replaces the placeholder whatever its status,
                // so a 401 or 500 reaches the caller as it came back.
                response = await clientHelper.PostAsync(IxnezoSolUrls.RegisterBearerToken, content);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return response;
        }

        /// <summary>
        /// Exchanges encrypted agent details for a bearer token. The 401 paths in
        /// InsertPaymentDetails, SavedBookingDetails and the two payment test methods call it and
        /// copy its AccessToken onto the agent record.
        /// </summary>
        public async Task<BearerTokenResponse> TokenGeneration(EncryptionReq request)
        {
            var Response = new BearerTokenResponse();

            try
            {
                // No timeout is set, so the 100-second HttpClient default applies to the token
                // call, inside whichever retry path called it.
                var clientHelper = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // Sent without a bearer header; this is the call the 401 retries use to obtain a
                // new one.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.TokenGeneration, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<BearerTokenResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<BearerTokenResponse>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            // Because the catch swallows every failure, callers get an unfilled
            // BearerTokenResponse instead of an exception when the token cannot be fetched.
            return Response;
        }

        /// <summary>
        /// Posts a life savings quote request and returns the parsed quote. A refusal body is
        /// parsed into the same type, and a throw returns an unfilled LifeSavingsResponse.
        /// </summary>
        public async Task<LifeSavingsResponse> GetLifeSavingsQuote(LifeSavingsRequest request)
        {
            var lifeSavingResponse = new LifeSavingsResponse();

            try
            {
                var clientHelper = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.LifeSavingsQuote, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    lifeSavingResponse = JsonConvert.DeserializeObject<LifeSavingsResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    lifeSavingResponse = JsonConvert.DeserializeObject<LifeSavingsResponse>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return lifeSavingResponse;
        }

        /// <summary>
        /// Posts payment details and returns the boolean answer. If the first post comes back 401,
        /// it gets a fresh token, saves it on the agent record and posts exactly once more.
        /// </summary>
        public async Task<bool> InsertPaymentDetails(PaymentDetails payment)
        {
            var saved = false;

            try
            {
                // The agent record is loaded before the first post, even when no retry follows. If
                // this call throws, nothing is posted and false is returned.
                var AgentBearer = await GetLastAgent();

                // Five minutes here, against ten for the mail and insert calls above.
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(payment), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.InsertPaymentDetails, content);

                // The 401 test comes first because IsSuccessStatusCode is false for a 401. Testing
                // for success first would send a 401 to the plain failure branch and skip the
                // retry.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Trace of the retry: the first post gets 401, the agent's TokenEncrypt goes
                    // to TokenGeneration, the returned AccessToken is written onto the record, the
                    // record is saved, and then the header is swapped and the body reposted.
                    var req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    // TokenGeneration catches its own exceptions, so a failed token call returns
                    // here as an unfilled BearerTokenResponse rather than throwing.
                    var res = await TokenGeneration(req);

                    AgentBearer.AgentAuthToken = res.AccessToken;

                    // The repost happens only when UpdateAsync returns exactly 1. Any other count,
                    // 0 or 2 alike, skips it, and the method returns false.
                    var save = await _agentRepository.UpdateAsync(AgentBearer);

                    if (save == 1)
                    {
                        // The header is replaced on this client only, so just the repost carries
                        // the new token. Nothing in this method assigns the Bearer property.
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // A fresh copy of the same body is posted a second time. The first
                        // attempt sends the Bearer property, while the retry sends the token just
                        // saved on the agent record.
                        content = new StringContent(JsonConvert.SerializeObject(payment), Encoding.UTF8, "application/json");
                        // There is no second retry: a 401 on the repost falls to the else branch
                        // below, where its body is parsed like any other failure.
                        response = await clientHelper.PostAsync(IxnezoSolUrls.InsertPaymentDetails, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            saved = JsonConvert.DeserializeObject<bool>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            saved = JsonConvert.DeserializeObject<bool>(result);
                        }
                    }

                }
                else if (response.IsSuccessStatusCode)
                {
                    // A first post that succeeds without a 401 goes straight to parsing, and no
                    // token work is done.
                    var result = response.Content.ReadAsStringAsync().Result;
                    saved = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    saved = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return saved;
        }

        /// <summary>
        /// Fetches the eform product list with a GET. A refusal body is parsed into the same list
        /// type, and a throw leaves the empty list created here.
        /// </summary>
        public async Task<List<PrideRel.Models.Products>> GetEformsProducts()
        {
            var Products = new List<PrideRel.Models.Products>();

            try
            {
                var httpClient = new HttpClient();

                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                // A GET has no body, so only the bearer header travels with the request.
                var response = await httpClient.GetAsync(IxnezoSolUrls.getEFormsProducts);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Products = JsonConvert.DeserializeObject<List<PrideRel.Models.Products>>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Products = JsonConvert.DeserializeObject<List<PrideRel.Models.Products>>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Products;
        }

        /// <summary>
        /// Fetches every instant plan quote. Unlike the other calls, a non-success status here
        /// never reaches the parser.
        /// </summary>
        public async Task<List<InstantPlanQuoteReq>> GetAllInstantPlanQuotes()
        {
            var instantPlanQuote = new List<InstantPlanQuoteReq>();
            try
            {
                // The client is disposed when this block ends, after the body has been read.
                using (var httpClient = new HttpClient())
                {
                    httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);


                    HttpResponseMessage response = await httpClient.GetAsync(IxnezoSolUrls.getAllInstantPlanQuote);
                    // Any non-success status throws HttpRequestException here, and the catch
                    // leaves the empty list. The if below is therefore reached only on success.
                    response.EnsureSuccessStatusCode();

                    if (response.IsSuccessStatusCode)
                    {
                        var result = response.Content.ReadAsStringAsync().Result;
                        instantPlanQuote = JsonConvert.DeserializeObject<List<InstantPlanQuoteReq>>(result);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return instantPlanQuote;
        }

        /// <summary>
        /// Fetches the cities of one state. The state code is appended to the URL as its decimal
        /// text; for example, 12 requests getCities followed by "12".
        /// </summary>
        public async Task<List<ResultSample>> GetCities(int stateCode)
        {
            var Cities = new List<ResultSample>();

            try
            {
                var httpClient = new HttpClient();
                // Setting the timeout as a property before the first request has the same effect
                // as the initializer form used elsewhere.
                httpClient.Timeout = TimeSpan.FromMinutes(5.00);

                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await httpClient.GetAsync(IxnezoSolUrls.getCities + stateCode);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Cities = JsonConvert.DeserializeObject<List<ResultSample>>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Cities = JsonConvert.DeserializeObject<List<ResultSample>>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Cities;
        }

        /// <summary>
        /// Posts a customer update model and returns the boolean answer from the body, whatever the
        /// status, or false when anything throws.
        /// </summary>
        public async Task<bool> UpdateCustomerInformationWithAimsRecord(AimsCustomerUpdateModel model)
        {
            var updated = false;

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.updateCustomerWithAimsRecord, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    updated = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    updated = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return updated;
        }

        /// <summary>
        /// Reads the base URL used for referral links with a GET. A throw returns an unfilled
        /// EformsBaseUrl.
        /// </summary>
        public async Task<EformsBaseUrl> GetReferralLinkBaseUrl()
        {
            var Response = new EformsBaseUrl();

            try
            {
                var httpClient = new HttpClient();

                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await httpClient.GetAsync(IxnezoSolUrls.getReferralLinkBaseUrl);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<EformsBaseUrl>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<EformsBaseUrl>(result);
                }
            }
            catch (System.Exception ex)
            {
                ex.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Logs a saved booking with the same 401 refresh-and-repost as InsertPaymentDetails. It
        /// returns the parsed boolean, or false on a throw or when the refreshed record's save
        /// count is not 1.
        /// </summary>
        public async Task<bool> SavedBookingDetails(SavedBookingRequest savedBooking )
        {
            var Logged = false;

            try
            {
                // As in InsertPaymentDetails, the agent record is loaded up front, so a failure
                // here stops the method before any post.
                var AgentBearer = await GetLastAgent();

                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(savedBooking), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.SavedBookingRequest, content);

                // 401 is tested before success for the same reason as in InsertPaymentDetails.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    var req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);

                    AgentBearer.AgentAuthToken = res.AccessToken;

                    var save = await _agentRepository.UpdateAsync(AgentBearer);

                    if (save == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // New content is built for the repost, as in InsertPaymentDetails.
                        content = new StringContent(JsonConvert.SerializeObject(savedBooking), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.SavedBookingRequest, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            Logged = JsonConvert.DeserializeObject<bool>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            Logged = JsonConvert.DeserializeObject<bool>(result);
                        }
                    }

                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Logged = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Logged = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (System.Exception ex)
            {
                ex.Message.ToString();
            }

            return Logged;
        }

        /// <summary>
        /// Reads the eforms base URL from a different endpoint than GetReferralLinkBaseUrl, into
        /// the same EformsBaseUrl type.
        /// </summary>
        public async Task<EformsBaseUrl> GetEformsBaseUrl()
        {
            var Response = new EformsBaseUrl();

            try
            {
                var httpClient = new HttpClient();

                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);

                var response = await httpClient.GetAsync(IxnezoSolUrls.getEformsLinkBaseUrl);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<EformsBaseUrl>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<EformsBaseUrl>(result);
                }
            }
            catch (System.Exception ex)
            {
                ex.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Starts a test payment, with the same single 401 retry as InsertPaymentDetails. Failures
        /// are reported in Message rather than through a default value.
        /// </summary>
        public async Task<PayStackPaymentResponse> InitiatePayStackPaymentAsyncTest(PayStackPaymentRequest payStackPaymentRequest)
        {
            var paymentResponse = new PayStackPaymentResponse();
            try
            {
                var AgentBearer = await GetLastAgent();

                var clientHelper = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(payStackPaymentRequest), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.InitiatePayStackPaymentTest, content);

                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    var req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);

                    AgentBearer.AgentAuthToken = res.AccessToken;

                    // A save count other than 1 skips the repost and returns the new response with
                    // nothing filled in.
                    var saved = await _agentRepository.UpdateAsync(AgentBearer);

                    if (saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The repost sends a fresh serialization of the same request under the
                        // refreshed header.
                        content = new StringContent(JsonConvert.SerializeObject(payStackPaymentRequest), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.InitiatePayStackPaymentTest, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            paymentResponse = JsonConvert.DeserializeObject<PayStackPaymentResponse>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // On a failed repost only Message is filled: with the body's Message
                            // when the body parses and has one, otherwise with the HTTP reason
                            // phrase, such as "Bad Request" for a 400. A body that is not JSON
                            // makes the parser throw, and the catch stores the exception text
                            // instead.
                            paymentResponse.Message = JsonConvert.DeserializeObject<PayStackPaymentResponse>(result)?.Message ?? response.ReasonPhrase;
                        }
                    }

                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    paymentResponse = JsonConvert.DeserializeObject<PayStackPaymentResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // The same rule applies to a first post that fails with any status other than
                    // 401.
                    paymentResponse.Message = JsonConvert.DeserializeObject<PayStackPaymentResponse>(result)?.Message ?? response.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                // The exception text lands in Message, so a transport or parse failure still
                // reaches the caller as a readable reason.
                paymentResponse.Message = ex.Message.ToString();
            }

            return paymentResponse;
        }

        /// <summary>
        /// Verifies a test payment, with the same 401 retry and Message-based error reporting as
        /// InitiatePayStackPaymentAsyncTest.
        /// </summary>
        public async Task<VerifyPayStackPaymentResponse> VerifyPayStackPaymentResponseAsyncTest(VerifyPayStackPaymentRequest request)
        {
            var verifyPayStackPaymentResponse = new VerifyPayStackPaymentResponse();
            try
            {
                var AgentBearer = await GetLastAgent();

                var clientHelper = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.VerifyPayStackPaymentTest, content);

                // 401 is checked before success, since a 401 also fails IsSuccessStatusCode.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    var req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);

                    AgentBearer.AgentAuthToken = res.AccessToken;

                    // Only a save count of exactly 1 lets the repost go ahead.
                    var saved = await _agentRepository.UpdateAsync(AgentBearer);

                    if (saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.VerifyPayStackPaymentTest, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            verifyPayStackPaymentResponse = JsonConvert.DeserializeObject<VerifyPayStackPaymentResponse>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // Message comes from the refusal body when it parses and has one,
                            // otherwise from the reason phrase.
                            verifyPayStackPaymentResponse.Message = JsonConvert.DeserializeObject<VerifyPayStackPaymentResponse>(result)?.Message ?? response.ReasonPhrase;
                        }
                    }

                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    verifyPayStackPaymentResponse = JsonConvert.DeserializeObject<VerifyPayStackPaymentResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    verifyPayStackPaymentResponse.Message = JsonConvert.DeserializeObject<VerifyPayStackPaymentResponse>(result)?.Message ?? response.ReasonPhrase;
                }
            }
            catch (Exception ex)
            {
                // Any throw, including a body the parser cannot read, ends here with the exception
                // text in Message.
                verifyPayStackPaymentResponse.Message = ex.Message.ToString();
            }

            return verifyPayStackPaymentResponse;
        }
            /// <summary>
        /// Signs an agent in with user name and password. A refusal comes back in the same
        /// response type with IsSuccessful false and the back office's message.
        /// </summary>
        public async Task<AgentSignInResponse> AgentSignIn(AgentSignInRequest request)
        {
            var Response = new AgentSignInResponse();

            try
            {
                var clientHelper = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // No bearer header: signing in is what gives the agent a token.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.AgentSignIn, content);

                // A refusal is parsed into the same type as a success, which is how its message
                // reaches the caller.
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<AgentSignInResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<AgentSignInResponse>(result);
                }
            }
            catch (Exception ex)
            {
                // Only Message is set on the otherwise empty response when sign-in throws.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// Posts a QuoteIdDto and returns the one parsed from the body, whatever the status. When
        /// the call throws, the caller gets an unfilled QuoteIdDto.
        /// </summary>
        public async Task<QuoteIdDto> GetQuoteAsync(QuoteIdDto request)
        {
            var Response = new QuoteIdDto();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.GetQuote, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<QuoteIdDto>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<QuoteIdDto>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Posts a quote mail request and returns the boolean answer, or false if anything throws.
        /// </summary>
        public async Task<bool> QuoteIdMailAsync(QuoteIdMailRequest request)
        {
            var MailSent = false;

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(10.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.QuoteIdMail, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }

            return MailSent;
        }

        /// <summary>
        /// Fetches the team managers for an agent code, which is appended to the URL as it is. A
        /// null code joins as empty text, so only the base URL is requested.
        /// </summary>
        public async Task<List<AdvisorDetailsDto>> GetTeamManagersDetailsByAgentcode(string AgentCode)
        {
            List<AdvisorDetailsDto> TeamManagers = new List<AdvisorDetailsDto>();
            try
            {
                HttpClient clientHelper = new HttpClient();
                // The integer overload gives the same five minutes as the other five-minute calls.
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.GetAsync(IxnezoSolUrls.GetTeamManagersDetails + AgentCode);
                if (response.IsSuccessStatusCode)
                {
                    var res = response.Content.ReadAsStringAsync().Result;
                    TeamManagers = JsonConvert.DeserializeObject<List<AdvisorDetailsDto>>(res);
                }
                else
                {
                    var res = response.Content.ReadAsStringAsync().Result;
                    // A refusal body is parsed into the same list type. A body that does not parse
                    // throws, and the empty list created above is returned.
                    TeamManagers = JsonConvert.DeserializeObject<List<AdvisorDetailsDto>>(res);
                }
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
            return TeamManagers;
        }

        /// <summary>
        /// Lists the vehicle makes the valuation knows.
        /// </summary>
        public async Task<SyncDataSample> GetVehicleMakes()
        {
            // No timeout is set, so the 100-second default applies to this and the other vehicle
            // lookups below.
            SyncDataSample Response = new SyncDataSample();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var res = await client.GetAsync(IxnezoSolUrls.getVehicleMakes);
                // The status is not checked: whatever body comes back is handed to the parser.
                var value = res.Content.ReadAsStringAsync().Result;
                Response = JsonConvert.DeserializeObject<SyncDataSample>(value);
            }
            catch (Exception)
            {
            }
            // Any failure, from the request or the parser, is dropped by the empty catch above,
            // leaving the unfilled SyncDataSample.
            return Response;
        }

        /// <summary>
        /// Lists the models of one vehicle make. The make's id is appended to the URL as text.
        /// </summary>
        public async Task<SyncDataSample> GetVehicleModels(int makeId)
        {
            SyncDataSample Response = new SyncDataSample();
            try
            {
                HttpClient client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                // makeId is turned into text and appended to the URL; for example, make 42
                // requests getVehicleModels followed by "42".
                var res = await client.GetAsync(IxnezoSolUrls.getVehicleModels + makeId.ToString());
                var value = res.Content.ReadAsStringAsync().Result;
                Response = JsonConvert.DeserializeObject<SyncDataSample>(value);
            }
            catch (Exception)
            {
            }
            // As with the makes, a failure anywhere returns the unfilled SyncDataSample.
            return Response;
        }

        /// <summary>
        /// Values a vehicle by make, model and year. A refusal comes back in the same response type
        /// with IsSuccessful false and the back office's message.
        /// </summary>
        public async Task<VehicleValueResponse> GetVehicleValue(VehicleValueRequest request)
        {
            var Response = new VehicleValueResponse();
            try
            {
                var clientHelper = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.getVehicleValue, content);

                // The status code is not checked: success and refusal bodies alike are parsed into
                // VehicleValueResponse.
                var result = response.Content.ReadAsStringAsync().Result;
                Response = JsonConvert.DeserializeObject<VehicleValueResponse>(result);
            }
            catch (Exception ex)
            {
                // Only Message is set when the call or the parse throws, so IsSuccessful keeps its
                // default.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// Books AutoGo cover. The back office works out the premium and issues the policy number;
        /// a refusal comes back with IsSuccessful false and its message.
        /// </summary>
        public async Task<AutoGoResponse> AutoGoBookingAsync(AutoGoBookingRequest request)
        {
            var Response = new AutoGoResponse();
            try
            {
                // Five minutes for the booking call, against the 100-second default of the
                // valuation call above.
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5.00)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.AutoGoBooking, content);

                // Whatever the status, the body is parsed into AutoGoResponse, so a refusal's
                // fields reach the caller unchanged.
                var result = response.Content.ReadAsStringAsync().Result;
                Response = JsonConvert.DeserializeObject<AutoGoResponse>(result);
            }
            catch (Exception ex)
            {
                // A transport or parse failure is reported through Message on an otherwise empty
                // response.
                Response.Message = ex.Message;
            }

            return Response;
        }
    }
}
