/*
 * Sends requests to remote JSON endpoints, ten by POST and one by GET, and turns each reply into a
 * response object, a bool or a list. Every method takes the same path. It loads the last agent
 * with GetLastAgent, opens a new HttpClient and sends with the class's Bearer value. On a 401 it
 * trades the agent's TokenEncrypt through TokenGeneration for a new AccessToken, saves it with
 * _agentRepository.UpdateAsync and sends once more. Reply bodies are deserialized with Json.NET
 * whether the status is a success or not. A catch-all in each method turns every exception into
 * the default value built before the call.
 */
using PrideRel.Helpers.Logic;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using Newtonsoft.Json;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using static PrideRel.Models.Enums;
using System.Net.Http;

namespace PrideRel.Services.Concretes.Managers
{
    public partial class Logical
    {
        /// <summary>
        /// Posts the request as JSON to generalBizPdfCert and returns the parsed reply. It returns
        /// a new, empty response when the 401 refresh is not stored or when anything throws.
        /// Otherwise it returns whatever Json.NET makes of the reply body.
        /// </summary>
        public async Task<GeneralBizPdfCertResponse> SendPolicyCertificate(GeneralBizPdfCertRequest request)
        {
            // This default is what the caller gets on a 401 whose token update is not stored, on
            // any caught exception, and on a failed reply whose body is the literal null.
            GeneralBizPdfCertResponse certResponse = new GeneralBizPdfCertResponse();
            try
            {
                // The agent is loaded before the first send, although only the 401 branch reads
                // it. If GetLastAgent yields null and the server answers 401, the member access
                // below throws and the catch returns the default.
                Agent AgentBearer = await GetLastAgent();


                // A fresh client is made for each call and keeps HttpClient's default 100-second
                // timeout, unlike the five-minute clients further down.
                HttpClient client = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // The first attempt sends the class's Bearer value, not the agent's
                // AgentAuthToken. The agent's token goes into the header only after a refresh.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var response = await client.PostAsync(IxnezoSolUrls.generalBizPdfCert, content);

                // Only a 401 triggers the refresh. Every other status, 403 included, goes to the
                // branches below and its body is parsed as it is.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    // TokenGeneration gets only the agent's TokenEncrypt. If it returns null,
                    // reading AccessToken throws and the catch returns the default.
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    // The new token is written to the agent record before the retry, so the
                    // refresh stays stored even if the retried call then fails.
                    int saved = await _agentRepository.UpdateAsync(AgentBearer);
                    // Only a count of exactly 1 leads to the retry. A count of 0 or any other
                    // value skips it, which leaves certResponse at its default and the 401 body
                    // unread.
                    if (saved == 1)
                    {
                        // Replacing the header on the same client is enough, because
                        // DefaultRequestHeaders go with every later send on that client.
                        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The first content was spent by the first send, so the retry sends a
                        // fresh copy of the same body. The retry happens once at most. A second 401 lands in
                        // the else branch below and is deserialized like any other reply.
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await client.PostAsync(IxnezoSolUrls.generalBizPdfCert, content);
                        // The retried reply is parsed the same way as a first reply in the
                        // branches below.
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            // There is no null fallback here. A 200 whose body is the literal null
                            // makes the method return null, while the failure branches keep the
                            // default.
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // Error bodies are parsed into the same type, so an error reply
                            // carrying JSON with matching property names still fills the result. A
                            // non-JSON body, such as an HTML page, throws in the parse and the
                            // catch returns the default.
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;


                    // This is the normal path: a first reply that is a success is parsed straight
                    // into the result.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // This covers any status other than 401 or a success. Example: a 500 with body
                    // null keeps the empty response, and a 400 whose JSON object has matching
                    // fields returns those fields.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;


                }



            }
            catch (Exception ex)
            {
                // Connection failures, the timeout (which HttpClient reports as
                // TaskCanceledException), parse errors and null accesses all end here. Nothing is
                // rethrown, so the caller sees certResponse as it stood when the exception struck.
                var message = ex.Message.ToString();
            }
            return certResponse;
        }
        /// <summary>
        /// Follows the same flow as SendPolicyCertificate with an education plan request posted to
        /// EduPlanPdfCert. The reply is parsed into the same GeneralBizPdfCertResponse type.
        /// </summary>
        public async Task<GeneralBizPdfCertResponse> EduPlanCertificate(EduPlanPdfCertRequest request)
        {
            GeneralBizPdfCertResponse certResponse = new GeneralBizPdfCertResponse();
            try
            {
                Agent AgentBearer = await GetLastAgent();


                // This client also keeps the default 100-second timeout.
                HttpClient client = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // As in SendPolicyCertificate, the first attempt always uses the class's Bearer
                // value.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var response = await client.PostAsync(IxnezoSolUrls.EduPlanPdfCert, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int saved = await _agentRepository.UpdateAsync(AgentBearer);
                    // If the update does not report exactly 1, the method returns the empty
                    // response without a second send.
                    if (saved == 1)
                    {
                        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The retry sends a fresh copy of the content built above.
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await client.PostAsync(IxnezoSolUrls.EduPlanPdfCert, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;


                    // A 200 with body null returns null here, not the default.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // The ?? keeps the empty response when an error body deserializes to null.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;


                }



            }
            catch (Exception ex)
            {
                // Any exception leaves the empty response as the result.
                var message = ex.Message.ToString();
            }
            return certResponse;
        }
        /// <summary>
        /// Follows the same flow as the two methods above for an instant plan request posted to
        /// InstantPlanPdfCert, with the result again a GeneralBizPdfCertResponse.
        /// </summary>
        public async Task<GeneralBizPdfCertResponse> InstantPlanCertificate(InstantPlanPdfCertRequest request)
        {
            GeneralBizPdfCertResponse certResponse = new GeneralBizPdfCertResponse();
            try
            {
                Agent AgentBearer = await GetLastAgent();


                HttpClient client = new HttpClient();

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // This client keeps the default timeout. The first send authenticates with Bearer.
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var response = await client.PostAsync(IxnezoSolUrls.InstantPlanPdfCert, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    // On a 401 the token is regenerated from the stored TokenEncrypt, and the
                    // agent is updated before any resend.
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int saved = await _agentRepository.UpdateAsync(AgentBearer);
                    if (saved == 1)
                    {
                        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The body is serialized again from request, so both attempts carry the
                        // same JSON.
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await client.PostAsync(IxnezoSolUrls.InstantPlanPdfCert, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;


                    // A success is parsed without a fallback, so a null body yields null.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;


                }



            }
            catch (Exception ex)
            {
                // Failures of any kind return the certResponse built at the top.
                var message = ex.Message.ToString();
            }
            return certResponse;
        }


        /// <summary>
        /// Posts a MotorPdfRequest to generateMotorSummaryPdf and parses the reply as an
        /// AccountOpeningFormResponse. The 401 refresh and single retry work as in
        /// SendPolicyCertificate.
        /// </summary>
        public async Task<AccountOpeningFormResponse> GenerateMotorSummaryPdf(MotorPdfRequest pdfRequest)
        {
            // This default is returned when no reply is parsed or the call throws.
            AccountOpeningFormResponse Response = new AccountOpeningFormResponse();
            try
            {
                Agent AgentBearer = await GetLastAgent();


                HttpClient clientHelper = new HttpClient();
                // Five minutes replaces HttpClient's 100-second default. A reply slower than that
                // cancels the send, and the catch returns the default.
                clientHelper.Timeout = TimeSpan.FromMinutes(5);

                var content = new StringContent(JsonConvert.SerializeObject(pdfRequest), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);

                // The first send uses Bearer. The agent's token is used only after a 401 refresh.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.generateMotorSummaryPdf, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int saved = await _agentRepository.UpdateAsync(AgentBearer);
                    // Without an update count of exactly 1, the method returns the default and
                    // does not resend.
                    if (saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(pdfRequest), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.generateMotorSummaryPdf, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // On a retried success there is no null fallback, unlike the else
                            // branch just below.
                            Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result) ?? Response;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    // A success body of null yields null rather than the default.
                    Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // A failed reply whose JSON matches AccountOpeningFormResponse still fills the
                    // result. A null body keeps the default.
                    Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result) ?? Response;


                }



            }
            catch (Exception ex)
            {
                // Timeouts, network errors and parse errors all return Response as it stood when
                // the exception struck.
                var message = ex.Message.ToString();
            }
            return Response;
        }

        /// <summary>
        /// Posts an AimsLifeBookingDto to bookLifePolicy and returns the parsed
        /// LifeBookingResponse. It uses the same five-minute client and the same one-time 401
        /// refresh as GenerateMotorSummaryPdf.
        /// </summary>
        public async Task<LifeBookingResponse> BookLifePolicy(AimsLifeBookingDto request)
        {
            // This default comes back on exceptions, on an unsaved token refresh and on a failed
            // reply with body null.
            LifeBookingResponse Response = new LifeBookingResponse();
            try
            {
                Agent AgentBearer = await GetLastAgent();


                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);

                var response = await clientHelper.PostAsync(IxnezoSolUrls.bookLifePolicy, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    // The token exchange reads only TokenEncrypt from the agent. The result's
                    // AccessToken replaces AgentAuthToken.
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int saved = await _agentRepository.UpdateAsync(AgentBearer);
                    if (saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The same request is serialized again for the second POST.
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.bookLifePolicy, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // The parse on success may yield null, with no fallback.
                            Response = JsonConvert.DeserializeObject<LifeBookingResponse>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            Response = JsonConvert.DeserializeObject<LifeBookingResponse>(result) ?? Response;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    Response = JsonConvert.DeserializeObject<LifeBookingResponse>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // An error reply is parsed into LifeBookingResponse. Its fields, if present,
                    // reach the caller in place of the default.
                    Response = JsonConvert.DeserializeObject<LifeBookingResponse>(result) ?? Response;


                }



            }
            catch (Exception ex)
            {
                // Every exception in the try returns the default built at the top or the parsed
                // reply already assigned.
                var message = ex.Message.ToString();
            }
            return Response;
        }


        /// <summary>
        /// Posts the mail request to sendBookingcaseId and reads the reply body as a JSON boolean.
        /// It follows the same one-time 401 refresh as the methods above.
        /// </summary>
        public async Task<bool> SendBookingCaseIdMail(AgentBookingCaseMailRequest request)
        {
            // This stays false unless a reply body parses as true.
            bool MailSent = false;
            try
            {
                Agent AgentBearer = await GetLastAgent();


                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);

                // This client has a five-minute timeout and sends the class's Bearer value first.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.sendBookingcaseId, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int saved = await _agentRepository.UpdateAsync(AgentBearer);
                    // When the update count is not 1, the method returns false without resending.
                    if (saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.sendBookingcaseId, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // Example: a 200 with body true returns true.
                            MailSent = JsonConvert.DeserializeObject<bool>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            // The error body is parsed too. A 500 with body false returns false,
                            // and an HTML error page throws in the parse, so the catch leaves
                            // MailSent false.
                            MailSent = JsonConvert.DeserializeObject<bool>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    // A success whose body Json.NET cannot convert to bool throws and ends in the
                    // catch with false.
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // There is no ?? here, because a bool result cannot be null. A failed parse
                    // reaches the catch instead.
                    MailSent = JsonConvert.DeserializeObject<bool>(result);

                }



            }
            catch (Exception ex)
            {
                // Any exception leaves MailSent at false.
                var message = ex.Message.ToString();
            }
            return MailSent;
        }

        /// <summary>
        /// Posts a ProspectDetails to insertProspectDetails and returns the server's boolean reply.
        /// On a 401 it refreshes the token once and resends.
        /// </summary>
        public async Task<bool> InsertProspectDetails(ProspectDetails prospect)
        {
            // The method's result is saved, while save below holds the repository's update count.
            // The two are different values.
            bool saved = false;
            try
            {
                Agent AgentBearer = await GetLastAgent();


                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);

                var content = new StringContent(JsonConvert.SerializeObject(prospect), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);

                var response = await clientHelper.PostAsync(IxnezoSolUrls.insertProspectDetails, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    // This count decides the retry, and the method's result stays in saved.
                    int save = await _agentRepository.UpdateAsync(AgentBearer);
                    // Only a count of exactly 1 resends. Any other count returns false.
                    if (save == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(prospect), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.insertProspectDetails, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // A retried success with body true returns true.
                            saved = JsonConvert.DeserializeObject<bool>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // A failed retry is still read as a boolean. A body that is not a
                            // boolean throws, and the result stays false.
                            saved = JsonConvert.DeserializeObject<bool>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    // Example: a 200 with body false returns false, just like an error.
                    saved = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // The status is not checked beyond this branch choice, so a 400 with body true
                    // returns true.
                    saved = JsonConvert.DeserializeObject<bool>(result);

                }



            }
            catch (Exception ex)
            {
                // Network, timeout and parse failures all return false.
                var message = ex.Message.ToString();
            }
            return saved;
        }

        /// <summary>
        /// Posts a ProspectToUpdate to updateProspectDetails and returns the server's boolean
        /// reply. It uses the same pattern as InsertProspectDetails.
        /// </summary>
        public async Task<bool> UpdateProspectDetails(ProspectToUpdate prospect)
        {
            // false is returned unless a reply body parses to true.
            bool updated = false;
            try
            {
                Agent AgentBearer = await GetLastAgent();


                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);

                var content = new StringContent(JsonConvert.SerializeObject(prospect), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);

                // The first POST uses the class's Bearer value. A 401 leads to one refresh and one
                // resend.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.updateProspectDetails, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int save = await _agentRepository.UpdateAsync(AgentBearer);
                    // An update count other than 1 returns false without resending.
                    if (save == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(prospect), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.updateProspectDetails, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // The retried reply's boolean body becomes the result.
                            updated = JsonConvert.DeserializeObject<bool>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            updated = JsonConvert.DeserializeObject<bool>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    updated = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // The error body is read as a boolean as well. A non-boolean body throws and
                    // is caught.
                    updated = JsonConvert.DeserializeObject<bool>(result);

                }



            }
            catch (Exception ex)
            {
                // Exceptions leave updated at false.
                var message = ex.Message.ToString();
            }
            return updated;
        }

        /// <summary>
        /// Posts a ProspectCaseCreated to confirmOnboardingCaseCreated and returns the server's
        /// boolean reply. It uses the same single-refresh retry as the prospect methods above.
        /// </summary>
        public async Task<bool> ConfirmOnboardingCaseCreated(ProspectCaseCreated model)
        {
            // This stays false unless a body parses as true.
            bool updated = false;
            try
            {
                Agent AgentBearer = await GetLastAgent();


                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);

                var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);

                var response = await clientHelper.PostAsync(IxnezoSolUrls.confirmOnboardingCaseCreated, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    // The new token is stored first, and the resend happens only if the update
                    // count is 1.
                    int save = await _agentRepository.UpdateAsync(AgentBearer);
                    if (save == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.confirmOnboardingCaseCreated, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // A retried 200 with body true gives true.
                            updated = JsonConvert.DeserializeObject<bool>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            updated = JsonConvert.DeserializeObject<bool>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    updated = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // A non-success body of true still yields true, because only the body is read.
                    updated = JsonConvert.DeserializeObject<bool>(result);

                }



            }
            catch (Exception ex)
            {
                // Every caught exception returns false.
                var message = ex.Message.ToString();
            }
            return updated;
        }

        /// <summary>
        /// Fetches the prospects for agentCode with a GET to getProspectsByAgentCode. On a 401 it
        /// refreshes the token once and repeats the GET.
        /// </summary>
        public async Task<List<ProspectDetails>> GetProspectsByAgentCode(string agentCode)
        {
            // The empty list is returned on exceptions, on an unsaved refresh and on a failed
            // reply with body null.
            var prospects = new List<ProspectDetails>();
            try
            {
                Agent AgentBearer = await GetLastAgent();

                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);


                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                // agentCode is appended to the endpoint as it is, with no escaping, and a null
                // agentCode adds nothing.
                var response = await clientHelper.GetAsync(IxnezoSolUrls.getProspectsByAgentCode + agentCode);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int saved = await _agentRepository.UpdateAsync(AgentBearer);
                    // The GET has no body, so only the header changes before the second send.
                    if (saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        response = await clientHelper.GetAsync(IxnezoSolUrls.getProspectsByAgentCode + agentCode);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            // A 200 with body null sets prospects to null, not to the empty list.
                            prospects = JsonConvert.DeserializeObject<List<ProspectDetails>>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            // A failed retry with a JSON array body still returns those items. A
                            // null body keeps the empty list.
                            prospects = JsonConvert.DeserializeObject<List<ProspectDetails>>(result) ?? prospects;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    // Example: a 200 with body [] returns an empty list, and a body of null
                    // returns null.
                    prospects = JsonConvert.DeserializeObject<List<ProspectDetails>>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // An error body that is not JSON throws, and the catch returns the empty list.
                    prospects = JsonConvert.DeserializeObject<List<ProspectDetails>>(result) ?? prospects;


                }



            }
            catch (Exception ex)
            {
                // Any exception returns the empty list built at the top.
                var message = ex.Message.ToString();
            }

            return prospects;
        }
        /// <summary>
        /// Posts the lookup model to getProspectDetails and returns the parsed ProspectDetails,
        /// using the same one-time 401 refresh.
        /// </summary>
        public async Task<ProspectDetails> GetProspect(CheckExistingProspectModel model)
        {
            // The result starts as an empty object, not null. A failed lookup therefore returns an
            // empty ProspectDetails unless a success body is the literal null.
            var prospect = new ProspectDetails();
            try
            {
                Agent AgentBearer = await GetLastAgent();

                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                var content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.getProspectDetails, content);

                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    var res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    // Only an update count of 1 lets the lookup be resent with the new token.
                    int save = await _agentRepository.UpdateAsync(AgentBearer);
                    if (save == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(IxnezoSolUrls.getProspectDetails, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;

                            // A retried success with body null returns null.
                            prospect = JsonConvert.DeserializeObject<ProspectDetails>(result);
                        }
                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            prospect = JsonConvert.DeserializeObject<ProspectDetails>(result) ?? prospect;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;

                    prospect = JsonConvert.DeserializeObject<ProspectDetails>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    // The ?? keeps the empty object when an error body is null.
                    prospect = JsonConvert.DeserializeObject<ProspectDetails>(result) ?? prospect;


                }



            }
            catch (Exception ex)
            {
                // Every exception returns the empty ProspectDetails built at the top.
                var message = ex.Message.ToString();
            }
            return prospect;
        }
    }
}
