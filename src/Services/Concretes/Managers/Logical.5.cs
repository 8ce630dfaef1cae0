/*
 * Sends requests to remote endpoints whose addresses come from IxnezoSolUrls, serializes each
 * input to JSON with Newtonsoft, and turns the JSON reply into a result object or a bool. Every
 * method builds its own HttpClient, sets a Bearer authorization header from Bearer, sends the
 * request and swallows any exception raised while doing so. The caller then gets an empty object,
 * the deserialized reply, or false. Three methods (the projection sheet, the life savings
 * certificate and the occupation list) also recover from a 401. They exchange the agent record
 * from GetLastAgent for a new token, save it through _agentRepository, and resend once. The other
 * methods send once, with no retry.
 */
using PrideRel.Helpers.Logic;
using PrideRel.Models;
using PrideRel.Services.Contracts;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace PrideRel.Services.Concretes.Managers
{
    public partial class Logical
    {
        /// <summary>
        /// Posts the request as JSON to the projection sheet endpoint and returns the parsed reply.
        /// The outcome depends on the status. A 401 whose new token is saved gives the resend's
        /// reply. A 401 whose save does not return 1 gives the empty response created below. Any
        /// other status gives the parsed body of the first reply.
        /// </summary>
        public async Task<GeneralBizPdfCertResponse> GenerateEppProjectionSheet(EPPprojectionsheetRequest request)
        {
            // Starts as an empty instance, so the catch path and the failed-save path return an
            // object rather than null.
            GeneralBizPdfCertResponse certResponse = new GeneralBizPdfCertResponse();
            try
            {
                // Fetched before the first request because the 401 branch reads its TokenEncrypt
                // and writes the new token back into it. If this fetch throws, nothing is sent and
                // the empty response is returned.
                var AgentBearer = await GetLastAgent();

                HttpClient client = new HttpClient();
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // The first attempt uses Bearer. The agent's AgentAuthToken only goes on the
                // header after a refresh.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await client.PostAsync(IxnezoSolUrls.GenerateEppProjectionSheet, content);
                // A 401 is tested before IsSuccessStatusCode so that it takes the refresh path
                // instead of the generic failure branch. The refresh runs once: a second 401 on
                // the resend lands in the resend's own failure branch.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq encryptionReq = new EncryptionReq();
                    encryptionReq.encryptedDetails = AgentBearer.TokenEncrypt;
                    // The agent's encrypted details are exchanged for a new access token. If the
                    // agent record or the token reply is null, the next member access throws and
                    // the catch returns the empty response.
                    BearerTokenResponse responseToken = await TokenGeneration(encryptionReq);
                    AgentBearer.AgentAuthToken = responseToken.AccessToken;
                    // The new token is saved before the resend. Only an update result of exactly 1
                    // leads to the resend; any other value skips it, leaving certResponse empty.
                    var res = await _agentRepository.UpdateAsync(AgentBearer);
                    if (res == 1)
                    {
                        // The header is replaced on the same client, so the resend carries the new
                        // token and a fresh copy of the same request content.
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await client.PostAsync(IxnezoSolUrls.GenerateEppProjectionSheet, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseContent = response.Content;
                            string result = responseContent.ReadAsStringAsync().Result;
                            // The success path has no ?? fallback, so a body that parses to null,
                            // such as the JSON literal null, makes the method return null.
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                        }
                        else
                        {
                            var responseContent = response.Content;
                            string result = responseContent.ReadAsStringAsync().Result;
                            // The failure body is still parsed, so an error-shaped reply from the
                            // server reaches the caller. ?? keeps the empty instance when the body
                            // parses to null. A body that is not JSON throws and ends in the
                            // catch.
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // Same parse as the resend's success branch, with the same null outcome for a
                    // body of null.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // Same fallback rule as the resend's failure branch: null keeps the empty
                    // instance, and non-JSON throws into the catch.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;
                }
            }
            catch (Exception ex)
            {
                // The message is captured but neither returned nor rethrown. The caller sees
                // certResponse as it stood when the exception occurred.
                string exe = ex.Message.ToString();
            }

            return certResponse;
        }

        /// <summary>
        /// Fetches the payment reply for one quote with a single GET. There is no token refresh, so
        /// a 401 is handled like any other failure status, by parsing its body.
        /// </summary>
        public async Task<QuotePaymentResponse> GetPaymentResponseAsync(string quoteid)
        {
            QuotePaymentResponse Response = new QuotePaymentResponse();

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                // The id is appended to the base URL as is, without encoding. A quoteid of Q123
                // gives the base URL followed directly by Q123, and a null quoteid leaves just the
                // base URL.
                HttpResponseMessage response = await httpClient.GetAsync(IxnezoSolUrls.GetPaymentResponse + quoteid);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<QuotePaymentResponse>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // A failure body that parses to null keeps the empty instance created at the
                    // top.
                    Response = JsonConvert.DeserializeObject<QuotePaymentResponse>(result) ?? Response;
                }

            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Posts the usage record and returns the bool the server sends back. Both branches parse
        /// the body as a bool, so a non-success status with a body of true still returns true. A
        /// body that is not a JSON bool throws and leaves false.
        /// </summary>
        public async Task<bool> InsertFeatureUsage(FeatureUsage featureUsage)
        {
            bool inserted = false;

            try
            {
                HttpClient httpClient = new HttpClient();
                // Five minutes instead of HttpClient's default of 100 seconds. A request that runs
                // longer is cancelled, and the catch turns that into false.
                httpClient.Timeout = TimeSpan.FromMinutes(5);
                StringContent content = new StringContent(JsonConvert.SerializeObject(featureUsage), Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await httpClient.PostAsync(IxnezoSolUrls.logFeatureUsage, content);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // The error body is read as a bool too, so a plain-text error message throws
                    // here and the method returns false.
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return inserted;

        }

        /// <summary>
        /// Same single-send bool flow as InsertFeatureUsage, posting the efficiency record to the
        /// complaint logging endpoint.
        /// </summary>
        public async Task<bool> InsertFeedbackDetails(PrideRelProcessEfficiency processEfficiency)
        {
            bool inserted = false;

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(5);
                StringContent content = new StringContent(JsonConvert.SerializeObject(processEfficiency), Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await httpClient.PostAsync(IxnezoSolUrls.logAgentComplaint, content);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return inserted;

        }

        /// <summary>
        /// Same single-send bool flow, posting the referral rate record. The result is true only
        /// when the reply body is the JSON literal true.
        /// </summary>
        public async Task<bool> InsertCustomerReferralRate(PrideRelReferralRate liteReferralRate)
        {
            bool inserted = false;

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(5);
                StringContent content = new StringContent(JsonConvert.SerializeObject(liteReferralRate), Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await httpClient.PostAsync(IxnezoSolUrls.logReferralRate, content);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return inserted;
        }

        /// <summary>
        /// Same flow as GenerateEppProjectionSheet, sent to the life savings certificate endpoint:
        /// a single refresh and resend on 401, and the empty response when the save does not return
        /// 1.
        /// </summary>
        public async Task<GeneralBizPdfCertResponse> LifeSavingsCertificate(LifeSavingPdfCertRequest request)
        {
            GeneralBizPdfCertResponse certResponse = new GeneralBizPdfCertResponse();
            try
            {
                var AgentBearer = await GetLastAgent();

                HttpClient client = new HttpClient();
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await client.PostAsync(IxnezoSolUrls.lifesavingsPdfCert, content);
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq encryptionReq = new EncryptionReq();
                    encryptionReq.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse responseToken = await TokenGeneration(encryptionReq);
                    AgentBearer.AgentAuthToken = responseToken.AccessToken;
                    var res = await _agentRepository.UpdateAsync(AgentBearer);
                    if (res == 1)
                    {
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The content is rebuilt for the resend, just as in the projection sheet
                        // path.
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await client.PostAsync(IxnezoSolUrls.lifesavingsPdfCert, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseContent = response.Content;
                            string result = responseContent.ReadAsStringAsync().Result;
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                        }
                        else
                        {
                            var responseContent = response.Content;
                            string result = responseContent.ReadAsStringAsync().Result;
                            // A failure body that parses to null keeps the empty instance.
                            certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // Same fallback rule for a non-401 failure on the first attempt.
                    certResponse = JsonConvert.DeserializeObject<GeneralBizPdfCertResponse>(result) ?? certResponse;
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return certResponse;
        }

        /// <summary>
        /// GET version of the refresh flow. On a 401 only the header is replaced before the resend,
        /// since a GET has no body to rebuild.
        /// </summary>
        public async Task<SyncDataSample> GetOccupationList()
        {
            SyncDataSample occupation = new SyncDataSample();
            try
            {
                var AgentBearer = await GetLastAgent();

                HttpClient clientHelper = new HttpClient();
                // Five minutes instead of the 100-second default. A timeout is caught and returns
                // whatever occupation held at that point.
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await clientHelper.GetAsync(IxnezoSolUrls.getOccupationList);
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    EncryptionReq encryptionReq = new EncryptionReq();
                    encryptionReq.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse responseToken = await TokenGeneration(encryptionReq);
                    AgentBearer.AgentAuthToken = responseToken.AccessToken;
                    var res = await _agentRepository.UpdateAsync(AgentBearer);
                    if (res == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // One resend only. Its result is parsed whatever the status, and there is
                        // no further refresh.
                        response = await clientHelper.GetAsync(IxnezoSolUrls.getOccupationList);
                        if (response.IsSuccessStatusCode)
                        {
                            var responseContent = response.Content;
                            string result = responseContent.ReadAsStringAsync().Result;
                            occupation = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }
                        else
                        {
                            var responseContent = response.Content;
                            string result = responseContent.ReadAsStringAsync().Result;
                            // A failure body that parses to null keeps the empty SyncDataSample.
                            occupation = JsonConvert.DeserializeObject<SyncDataSample>(result) ?? occupation;
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // No fallback here, so a body of null makes the method return null.
                    occupation = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    occupation = JsonConvert.DeserializeObject<SyncDataSample>(result) ?? occupation;
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return occupation;
        }

        /// <summary>
        /// Posts the signature consent record once and returns the server's bool. A non-bool body,
        /// a timeout or a network error returns false.
        /// </summary>
        public async Task<bool> InsertCustomerSignature(ProspectSignatureConsent request)
        {
            bool inserted = false;

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(5);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await httpClient.PostAsync(IxnezoSolUrls.InsertCustomerSignature, content);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    inserted = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return inserted;
        }

        /// <summary>
        /// Checks a case's status with a single GET. The case id is appended to the URL without
        /// encoding, and a 401 is treated like any other failure.
        /// </summary>
        public async Task<CaseIdStatusResponse> VerifyCaseApproval(string caseid)
        {
            CaseIdStatusResponse Response = new CaseIdStatusResponse();

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(5);
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await httpClient.GetAsync(IxnezoSolUrls.verifyOnboardingStatus + caseid);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<CaseIdStatusResponse>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // A failure body that parses to null keeps the empty CaseIdStatusResponse.
                    Response = JsonConvert.DeserializeObject<CaseIdStatusResponse>(result) ?? Response;
                }
            }
            catch (Exception edx)
            {
                string exe = edx.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Asks the server to encrypt the value with a single GET, with the value appended raw to
        /// the URL. A value containing characters such as &amp; or # changes the URL that is sent,
        /// so it must already be URL-safe.
        /// </summary>
        public async Task<EncryptResponse> GetEncryptValue(string value)
        {
            EncryptResponse Response = new EncryptResponse();

            try
            {
                HttpClient httpClient = new HttpClient();
                httpClient.Timeout = TimeSpan.FromMinutes(5);
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await httpClient.GetAsync(IxnezoSolUrls.encryptValue + value);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<EncryptResponse>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    // A failure body that parses to null keeps the empty EncryptResponse.
                    Response = JsonConvert.DeserializeObject<EncryptResponse>(result) ?? Response;
                }
            }
            catch (Exception edx)
            {
                string exe = edx.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Posts the e-marketing request and returns the server's bool for whether the mail went
        /// out. A non-bool body, a timeout or a network error returns false.
        /// </summary>
        public async Task<bool> SendEMarketingMail(EmarketingRequest request)
        {
            bool MailSent = false;
            try
            {
                HttpClient clientHelper = new HttpClient();
                // Ten minutes, twice the timeout used by the insert methods. A request that runs
                // longer is cancelled and caught, and false is returned.
                clientHelper.Timeout = TimeSpan.FromMinutes(10);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await clientHelper.PostAsync(IxnezoSolUrls.EmarketingMail, content);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return MailSent;
        }

        /// <summary>
        /// Same flow as SendEMarketingMail, posting the paper FNA request with the same ten-minute
        /// limit and the same false result on any exception.
        /// </summary>
        public async Task<bool> SendPaperFNAMail(PaperFnaRequest request)
        {
            bool MailSent = false;
            try
            {
                HttpClient clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(10);
                StringContent content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await clientHelper.PostAsync(IxnezoSolUrls.PaperFNAMail, content);
                if (response.IsSuccessStatusCode)
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
                else
                {
                    var responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;
                    MailSent = JsonConvert.DeserializeObject<bool>(result);
                }
            }
            catch (Exception ex)
            {
                string exe = ex.Message.ToString();
            }

            return MailSent;
        }
    }
}
