/*
 * Wraps a set of back-office HTTP endpoints, each behind one async method that serializes its
 * argument to JSON, sends it on a new HttpClient, and parses the response body into the return
 * type whether the status is a success or not. The onboarding, case, mail, form, PDF, country,
 * state, policy class and policy type methods share a renewal path. On a 401 they take the last
 * agent from the repository, exchange its TokenEncrypt through TokenGeneration for a new access
 * token, save it with UpdateAsync, and retry once only if the save returns exactly 1. The
 * prospect-title, external-agent and commission methods send once with no renewal. Each call
 * catches its own exceptions and returns the object it holds instead of throwing, so callers see
 * failures only as empty or message-bearing results.
 */
using PrideRel.Helpers.Logic;
using PrideRel.Models;
using PrideRel.Models.CustomerOnboardingCreateCase;
using PrideRel.Services.Contracts;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace PrideRel.Services.Concretes.Managers
{
    public partial class Logical
    {
        private readonly HttpClientHelper client;
        /// <summary>
        /// Only the two-argument constructor sets this field and _agentRepository; an instance
        /// built with the parameterless constructor has both null.
        /// </summary>
        IUserManager _userManager;
        /// <summary>
        /// Holds the agent record that GetLastAgent reads. The renewal path writes the new access
        /// token back to that record through UpdateAsync.
        /// </summary>
        IAgentRepository _agentRepository;
        /// <summary>
        /// Header value for the first attempt of every call in this class that sends a bearer
        /// token. The renewal path writes the new token to the agent record and to the client's
        /// header, never back to this field.
        /// </summary>
        string Bearer = "YOUR_BEARER_TOKEN";
        string Bearer2 = "YOUR_SECOND_BEARER_TOKEN";
        /// <summary>
        /// Leaves both dependencies null. GetLastAgent then catches the NullReferenceException from
        /// the repository call and returns a new, empty Agent. Any 401 renewal fails at the latest
        /// at UpdateAsync, and the calling method's catch returns its initial empty result.
        /// </summary>
        public Logical()
        {
        }
        public Logical(
            IUserManager userManager,
            IAgentRepository agentRepository)
        {
            this._userManager = userManager;
            this._agentRepository = agentRepository;
        }
        /// <summary>
        /// Returns the last agent in the order GetAgents lists them. A throwing repository, or a
        /// null list (LastOrDefault throws ArgumentNullException on it), leaves the preset new
        /// Agent in place. The renewal paths read TokenEncrypt from whatever comes back, so a null
        /// result surfaces there as a NullReferenceException that their own catch absorbs.
        /// </summary>
        public async Task<Agent> GetLastAgent()
        {
            Agent Agent = new Agent();
            try
            {
                List<Agent> Agents = await this._agentRepository.GetAgents();
                // An empty list makes LastOrDefault return null, and that null replaces the preset
                // new Agent, so callers must be ready for either an empty Agent or null.
                Agent = Agents.LastOrDefault();
            }
            catch (Exception)
            {
            }

            return Agent;
        }

        /// <summary>
        /// Posts the onboarding request and returns the parsed body. A 401 on the first try
        /// triggers one token renewal and one retry. A second 401 is not renewed again, and its
        /// body is parsed like any other. If the renewed token is not saved with a count of exactly
        /// 1, no retry happens and the method returns the empty response it started with.
        /// </summary>
        public async Task<CustomerOnboardingResponse> CustomerOnboardingResponseAsync(CustomerOnboardingRequest request)
        {
            CustomerOnboardingResponse customerOnboardingResponse = new CustomerOnboardingResponse();
            try
            {
                // Fetched before the first post even though it is only needed on a 401. An empty
                // agent list makes this null, which matters only once the renewal branch
                // dereferences it.
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();
                // The retry posts a fresh copy of this content, since the first send spends it.
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // Five-minute limit for each send on this client, covering the first post and the
                // retry. HttpClient reports an exceeded timeout as a TaskCanceledException, which
                // lands in the catch below.
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                // The first attempt always uses the Bearer field rather than the agent's saved
                // AgentAuthToken. A refused field token therefore leads to a renewal and a
                // repository save on every call, not just the first.
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await clientHelper.PostAsync(DorvaNoUrls.customerOnboarding, content);
                // 401 is tested before IsSuccessStatusCode. Any other failure status skips renewal
                // and reaches the final else, which parses the error body into the same response
                // type.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    // AgentBearer is null when the agent list was empty; this line then throws and
                    // the method returns its initial empty response without a retry.
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    // The new token is set on the in-memory agent first and persisted after. If
                    // TokenGeneration hands back null, dereferencing res throws into the catch
                    // before anything is saved.
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    // UpdateAsync returns a count that decides the retry. Only 1 lets it happen; 0
                    // or any other value skips it, and since nothing is assigned on that path the
                    // caller receives the new, empty CustomerOnboardingResponse.
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    if (Saved == 1)
                    {
                        // Replaces the header on the same client so the retry carries the renewed
                        // token. The five-minute Timeout set above still applies, because
                        // HttpClient lets its default headers change after a send.
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        // Single retry: whatever status comes back, including another 401, is
                        // handled by the two branches below without further renewal.
                        response = await clientHelper.PostAsync(DorvaNoUrls.customerOnboarding, content);
                        if (response.IsSuccessStatusCode)
                        {
                            // Success and failure bodies are both parsed into
                            // CustomerOnboardingResponse, so a caller tells them apart only by the
                            // fields the body fills in.
                            var result = response.Content.ReadAsStringAsync().Result;
                            customerOnboardingResponse = JsonConvert.DeserializeObject<CustomerOnboardingResponse>(result);
                        }

                        else
                        {
                            // A failure body that is not valid JSON for this type makes
                            // DeserializeObject throw, and the catch then returns the initial
                            // empty object.
                            var result = response.Content.ReadAsStringAsync().Result;
                            customerOnboardingResponse = JsonConvert.DeserializeObject<CustomerOnboardingResponse>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    customerOnboardingResponse = JsonConvert.DeserializeObject<CustomerOnboardingResponse>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    customerOnboardingResponse = JsonConvert.DeserializeObject<CustomerOnboardingResponse>(result);
                }
            }
            catch (Exception ex)
            {
                // Only the local err receives the message. Every assignment to
                // customerOnboardingResponse is the last statement of its branch, so at this point
                // it still holds the initial empty object, and that is what the caller gets.
                string err = ex.Message.ToString();
            }

            return customerOnboardingResponse;
        }

        /// <summary>
        /// Same renewal and single-retry flow as CustomerOnboardingResponseAsync, posting the PM
        /// request parameters to the case endpoint and parsing every body as CreatePMCaseResponse.
        /// </summary>
        public async Task<CreatePMCaseResponse> CustomerCaseCreateAsync(PMRequestParam pMRequestParam)
        {
            CreatePMCaseResponse createPMCaseResponse = new CreatePMCaseResponse();
            try
            {
                // Uses the same last agent as every other renewing method, so a token renewed here
                // replaces the one any earlier call saved on that record.
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();
                var content = new StringContent(JsonConvert.SerializeObject(pMRequestParam), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                // Set before the first PostAsync on purpose. HttpClient throws
                // InvalidOperationException if Timeout is changed after the instance has started a
                // request, so this line cannot move below the send.
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                HttpResponseMessage response = await clientHelper.PostAsync(DorvaNoUrls.customerOnboardingCase, content);
                // A 401 is the only status that leads to renewal. Errors such as 403 or 500 go
                // straight to the final else and are parsed as a CreatePMCaseResponse.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    // A save count other than 1 means no retry; the method then returns the empty
                    // CreatePMCaseResponse built at the start.
                    if (Saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(pMRequestParam), Encoding.UTF8, "application/json");
                        // The retry goes to the same case endpoint with the rebuilt content and
                        // the renewed header. Its result is final whether it succeeds or not.
                        response = await clientHelper.PostAsync(DorvaNoUrls.customerOnboardingCase, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            createPMCaseResponse = JsonConvert.DeserializeObject<CreatePMCaseResponse>(result);
                        }

                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            createPMCaseResponse = JsonConvert.DeserializeObject<CreatePMCaseResponse>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    createPMCaseResponse = JsonConvert.DeserializeObject<CreatePMCaseResponse>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    createPMCaseResponse = JsonConvert.DeserializeObject<CreatePMCaseResponse>(result);
                }
            }
            catch (Exception ex)
            {
                // The catch leaves createPMCaseResponse at its initial empty value, because every
                // assignment to it ends its branch and nothing after can throw.
                string err = ex.Message.ToString();
            }

            return createPMCaseResponse;
        }

        /// <summary>
        /// Posts the onboarding mail request with the same 401 renewal and single retry. Unlike the
        /// onboarding and case calls it sets no Timeout, so HttpClient's default of 100 seconds
        /// bounds each send.
        /// </summary>
        public async Task<CustomerOnboardingMailResponse> CustomerOnboardingMail(CustomerOnboardingMailRequest request)
        {
            CustomerOnboardingMailResponse Response = new CustomerOnboardingMailResponse();
            try
            {
                // A null agent here is harmless unless the first post returns 401.
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await clientHelper.PostAsync(DorvaNoUrls.customerOnboardingMail, content);
                // A 401 on the first post leads into the renewal branch; other statuses are parsed
                // directly below.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    // A save count other than 1 means no retry and an empty
                    // CustomerOnboardingMailResponse for the caller.
                    if (Saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        // The retried status decides only which branch parses the body; both
                        // branches yield the same response type.
                        response = await clientHelper.PostAsync(DorvaNoUrls.customerOnboardingMail, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            Response = JsonConvert.DeserializeObject<CustomerOnboardingMailResponse>(result);
                        }

                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            Response = JsonConvert.DeserializeObject<CustomerOnboardingMailResponse>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<CustomerOnboardingMailResponse>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<CustomerOnboardingMailResponse>(result);
                }
            }
            catch (Exception ex)
            {
                // On any exception, including a timeout after the default 100 seconds, the caller
                // gets the initial empty CustomerOnboardingMailResponse.
                string err = ex.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Posts the account-opening form. Renewal, retry and parsing follow the onboarding
        /// pattern, and no Timeout is set, so the 100-second default applies.
        /// </summary>
        public async Task<AccountOpeningFormResponse> AccountCreationFormAsync(AccountCreationFormModel accountCreationFormModel)
        {
            AccountOpeningFormResponse Response = new AccountOpeningFormResponse();
            try
            {
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();

                // The header is set before the content is built; both are ready before the first
                // send, which is all the order has to guarantee.
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var content = new StringContent(JsonConvert.SerializeObject(accountCreationFormModel), Encoding.UTF8, "application/json");

                HttpResponseMessage response = await clientHelper.PostAsync(DorvaNoUrls.accountCreationForm, content);
                // Only a 401 leads to renewal; every other status, success or not, is parsed
                // straight into AccountOpeningFormResponse below.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    // With a save count other than 1 the form is not reposted, and the caller gets
                    // the empty AccountOpeningFormResponse.
                    if (Saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The form is reposted, in a fresh content object, after renewal. The
                        // server may therefore see the form twice if the first 401 came after
                        // partial processing on its side.
                        content = new StringContent(JsonConvert.SerializeObject(accountCreationFormModel), Encoding.UTF8, "application/json");
                        response = await clientHelper.PostAsync(DorvaNoUrls.accountCreationForm, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            var message = response.ReasonPhrase;
                            var Message = response.RequestMessage;
                            // The return value comes from the body alone, parsed the same way as
                            // in the failure branch.
                            Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result);
                        }

                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    var message = response.ReasonPhrase;
                    var Message = response.RequestMessage;
                    // First-attempt success: the body alone becomes the result, with no renewal
                    // involved.
                    Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<AccountOpeningFormResponse>(result);
                }
            }
            catch (Exception ex)
            {
                // The caller gets the initial empty AccountOpeningFormResponse whenever anything
                // in the try throws.
                string err = ex.Message.ToString();
            }

            return Response;
        }

        /// <summary>
        /// Posts the life document request and expects a JSON array, returned as a list of
        /// AccountOpeningFormResponse. The list starts empty, so a caller sees zero items when the
        /// retry is skipped or anything throws.
        /// </summary>
        public async Task<List<AccountOpeningFormResponse>> GenerateLifePDFs(LifeDocumentPdfRequest request)
        {
            List<AccountOpeningFormResponse> Response = new List<AccountOpeningFormResponse>();
            try
            {
                Models.Agent AgentBearer = await GetLastAgent();
                // This local hides the HttpClientHelper field of the same name for the rest of the
                // method.
                var client = new HttpClient();
                client.Timeout = TimeSpan.FromMinutes(5);
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // Timeout and header are both set before this first send, so the renewed header
                // below is the only setting changed afterwards.
                HttpResponseMessage response = await client.PostAsync(DorvaNoUrls.generateLifePdfDocs, content);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    // With a save count other than 1 the method returns the empty list created at
                    // the start.
                    if (Saved == 1)
                    {
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                        response = await client.PostAsync(DorvaNoUrls.generateLifePdfDocs, content);
                        if (response.IsSuccessStatusCode)
                        {
                            var value = response.Content.ReadAsStringAsync().Result;
                            // The body must be a JSON array for this to parse. A single object
                            // makes DeserializeObject throw, and the catch leaves the empty list.
                            Response = JsonConvert.DeserializeObject<List<AccountOpeningFormResponse>>(value);
                        }

                        else
                        {
                            var value = response.Content.ReadAsStringAsync().Result;
                            Response = JsonConvert.DeserializeObject<List<AccountOpeningFormResponse>>(value);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var value = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<AccountOpeningFormResponse>>(value);
                }

                else
                {
                    var value = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<List<AccountOpeningFormResponse>>(value);
                }
            }
            catch (Exception)
            {
            }
            // The exception is discarded without being read, so a failure reaches the caller only
            // as the empty list created at the start.
            return Response;
        }

        /// <summary>
        /// GETs the title list with the Bearer field and no renewal. A 401 falls to the else branch
        /// and its body is parsed as SyncDataSample like any other failure. It loads no agent, so
        /// it behaves the same when the agent list is empty.
        /// </summary>
        public async Task<SyncDataSample> GetProspectTitles()
        {
            SyncDataSample titles = new SyncDataSample();
            try
            {
                var clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);

                HttpResponseMessage response = await clientHelper.GetAsync(DorvaNoUrls.getProspectTitles);

                // Both branches parse into SyncDataSample, so the status code only selects which
                // identical branch runs.
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    titles = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    titles = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // The caller gets the initial empty SyncDataSample whenever the request, the read
                // or the parse throws.
                string err = ex.Message.ToString();
            }

            return titles;
        }
        /// <summary>
        /// GET form of the renewal flow: fetches the country list and parses every body as
        /// SyncDataSample.
        /// </summary>
        public async Task<SyncDataSample> GetCountryList()
        {
            SyncDataSample countries = new SyncDataSample();
            try
            {
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await clientHelper.GetAsync(DorvaNoUrls.getCountryList);
                // A 401 here triggers the same renewal of the last agent's token as the POST
                // methods.
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    // A save count other than 1 leaves countries as the empty SyncDataSample from
                    // the start.
                    if (Saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // A GET carries no body, so the retry reissues the request without
                        // rebuilding any content. The renewed header is its only difference from
                        // the first attempt.
                        response = await clientHelper.GetAsync(DorvaNoUrls.getCountryList);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            countries = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }

                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            countries = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    countries = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    countries = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // Exceptions leave countries at its initial empty value.
                string err = ex.Message.ToString();
            }

            return countries;
        }
        /// <summary>
        /// Fetches the states of one country through the same GET renewal flow as GetCountryList.
        /// </summary>
        public async Task<SyncDataSample> GetStates(int countryId)
        {
            SyncDataSample states = new SyncDataSample();
            try
            {
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                // The country id is appended to the base string as its decimal text, with no
                // separator added. For countryId 12 the request goes to getStatesByCountryId
                // followed by 12, and a negative id such as -3 is appended with its minus sign.
                HttpResponseMessage response = await clientHelper.GetAsync(DorvaNoUrls.getStatesByCountryId + countryId);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    if (Saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The retry rebuilds the same URL from countryId, so both attempts ask for
                        // the same country.
                        response = await clientHelper.GetAsync(DorvaNoUrls.getStatesByCountryId + countryId);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            states = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }

                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            states = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    states = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    states = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // Exceptions leave states at its initial empty value.
                string err = ex.Message.ToString();
            }

            return states;
        }

        /// <summary>
        /// Fetches the policy classes through the same GET renewal flow as GetCountryList, parsing
        /// every body as SyncDataSample.
        /// </summary>
        public async Task<SyncDataSample> GetPolicyClass()
        {
            SyncDataSample policyClass = new SyncDataSample();
            try
            {
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                HttpResponseMessage response = await clientHelper.GetAsync(DorvaNoUrls.getPolicyClass);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    // A save count other than 1 returns the empty SyncDataSample without a second
                    // GET.
                    if (Saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        response = await clientHelper.GetAsync(DorvaNoUrls.getPolicyClass);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            policyClass = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }

                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            policyClass = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    policyClass = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    policyClass = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // Exceptions leave policyClass at its initial empty value.
                string err = ex.Message.ToString();
            }

            return policyClass;
        }
        /// <summary>
        /// Fetches policy types for one class code through the same GET renewal flow, with the code
        /// carried in the URL.
        /// </summary>
        public async Task<SyncDataSample> GetPolicyTypes(int classCode)
        {
            SyncDataSample policyTypes = new SyncDataSample();
            try
            {
                Models.Agent AgentBearer = await GetLastAgent();
                var clientHelper = new HttpClient();
                clientHelper.Timeout = TimeSpan.FromMinutes(5);
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                // classCode is appended as text in the same way GetStates appends countryId. For
                // example, classCode 7 adds 7 to the end of getPolicyTypeByClassCode.
                HttpResponseMessage response = await clientHelper.GetAsync(DorvaNoUrls.getPolicyTypeByClassCode + classCode);
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    EncryptionReq req = new EncryptionReq();
                    req.encryptedDetails = AgentBearer.TokenEncrypt;
                    BearerTokenResponse res = await TokenGeneration(req);
                    AgentBearer.AgentAuthToken = res.AccessToken;
                    int Saved = await this._agentRepository.UpdateAsync(AgentBearer);
                    if (Saved == 1)
                    {
                        clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", AgentBearer.AgentAuthToken);
                        // The retry rebuilds the URL from the same classCode, so both attempts
                        // target the same class.
                        response = await clientHelper.GetAsync(DorvaNoUrls.getPolicyTypeByClassCode + classCode);
                        if (response.IsSuccessStatusCode)
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            policyTypes = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }

                        else
                        {
                            var result = response.Content.ReadAsStringAsync().Result;
                            policyTypes = JsonConvert.DeserializeObject<SyncDataSample>(result);
                        }
                    }
                }
                else if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    policyTypes = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }

                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    policyTypes = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // Exceptions leave policyTypes at its initial empty value.
                string err = ex.Message.ToString();
            }

            return policyTypes;
        }

        /// <summary>
        /// Signs an external agent in with agent code, user name and password. IsFirstTimeLogin comes
        /// back when the agent's password was never set; a refusal has IsSuccessful false and the message.
        /// </summary>
        public async Task<AgentSignInResponse> ExternalAgentSignIn(ExternalAgentRequest request)
        {
            var Response = new AgentSignInResponse();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // No bearer header: the agent has no token before signing in.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.ExternalAgentSignIn, content);

                // The status code only picks the branch; both parse the body the same way, so what
                // the caller sees comes from the JSON fields.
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
                // The assignment to Response is the last step of each branch, so an exception can
                // only arise before it. Message therefore lands on the fresh AgentSignInResponse
                // built at the start, whose other fields keep their defaults.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// Sets the password of an external agent whose password was never set.
        /// </summary>
        public async Task<SyncDataSample> ExternalAgentFirstTimePassword(ExternalAgentRequest request)
        {
            var Response = new SyncDataSample();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // No bearer header: the agent has no token before signing in.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.ExternalAgentFirstTimePassword, content);

                // A 401 is parsed like any other status, since this call sends no token that could
                // be renewed.
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // Message is set on the fresh SyncDataSample, because Response is reassigned only
                // as the last step of each branch.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// Has the back office mail a password reset code to the external agent.
        /// </summary>
        public async Task<SyncDataSample> ExternalAgentPasswordResetCode(ExternalAgentRequest request)
        {
            var Response = new SyncDataSample();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // No bearer header: the agent has no token before signing in.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.ExternalAgentPasswordResetCode, content);

                // Both branches parse the body, so the caller reads the outcome from the returned
                // fields rather than from the status.
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // A timeout or network failure surfaces only as this Message on an otherwise
                // default SyncDataSample.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// Changes an external agent's password with the reset code mailed to the agent.
        /// </summary>
        public async Task<SyncDataSample> ExternalAgentChangePassword(ExternalAgentRequest request)
        {
            var Response = new SyncDataSample();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // No bearer header: the agent has no token before signing in.
                var response = await clientHelper.PostAsync(IxnezoSolUrls.ExternalAgentChangePassword, content);

                // Both outcomes parse into SyncDataSample; a failed change is visible only through
                // the fields the body fills in.
                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<SyncDataSample>(result);
                }
            }
            catch (Exception ex)
            {
                // The exception text becomes the Message of the fresh SyncDataSample built at the
                // start.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// An advisor's commission for a month, or for the year to date when no month is given. A period
        /// with no records comes back with IsSuccessful false and the back office's message.
        /// </summary>
        public async Task<AdvisorCommission> GetAdvisorCommission(CommissionRequest request)
        {
            var Response = new AdvisorCommission();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // Sends the Bearer field but has no renewal branch, so a 401 body is parsed into
                // AdvisorCommission and returned as is.
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.AdvisorCommission, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<AdvisorCommission>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<AdvisorCommission>(result);
                }
            }
            catch (Exception ex)
            {
                // Message lands on the fresh AdvisorCommission, because the reassignment is the
                // last step of each branch.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// A PSS's commission for a month or the year to date, as GetAdvisorCommission.
        /// </summary>
        public async Task<PssCommission> GetPssCommission(CommissionRequest request)
        {
            var Response = new PssCommission();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // Same single attempt with the Bearer field as GetAdvisorCommission; a 401 is not
                // renewed.
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.PssCommission, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<PssCommission>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<PssCommission>(result);
                }
            }
            catch (Exception ex)
            {
                // The exception text becomes the Message of the fresh PssCommission.
                Response.Message = ex.Message;
            }

            return Response;
        }

        /// <summary>
        /// A team manager's commission for a month or the year to date, as GetAdvisorCommission.
        /// </summary>
        public async Task<TeamManagerCommission> GetTeamManagerCommission(CommissionRequest request)
        {
            var Response = new TeamManagerCommission();

            try
            {
                var clientHelper = new HttpClient
                {
                    Timeout = TimeSpan.FromMinutes(5)
                };

                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

                // Same single attempt with the Bearer field; a 401 body is parsed into
                // TeamManagerCommission without renewal.
                clientHelper.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", Bearer);
                var response = await clientHelper.PostAsync(IxnezoSolUrls.TeamManagerCommission, content);

                if (response.IsSuccessStatusCode)
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<TeamManagerCommission>(result);
                }
                else
                {
                    var result = response.Content.ReadAsStringAsync().Result;
                    Response = JsonConvert.DeserializeObject<TeamManagerCommission>(result);
                }
            }
            catch (Exception ex)
            {
                // The exception text becomes the Message of the fresh TeamManagerCommission, whose
                // other fields keep their defaults.
                Response.Message = ex.Message;
            }

            return Response;
        }
    }
}
