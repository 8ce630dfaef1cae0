/*
 * Builds every address by joining BackOfficeSettings.BaseAddress, which has trailing slashes
 * trimmed, with a fixed path, so each path's leading slash gives exactly one separator. Each
 * property is computed again on every read, so nothing is cached and a changed PRIDEREL_BACKOFFICE
 * shows at the next access. Most paths sit under /api/ixnezosol, while sign-in, token and
 * agent-auth paths use their own prefixes.
 */
using PrideRel.Helpers;

namespace PrideRel.Helpers.Logic
{
    /// <summary>
    /// Sign-in, token, prospect, quote, certificate, mail and payment paths on the back office; a path ending in / takes the id after it.
    /// </summary>
    public static class IxnezoSolUrls
    {
        /// <summary>
        /// Uses /api/agents rather than /api/ixnezosol; the external sign-in paths further down sit
        /// one level deeper, under /api/agents/external.
        /// </summary>
        public static string AgentSignIn => BackOfficeSettings.BaseAddress + "/api/agents/signin";
        /// <summary>
        /// Token paths share /api/token, generate here and register below; the three agent-auth
        /// paths that follow share /api/agentauth.
        /// </summary>
        public static string TokenGeneration => BackOfficeSettings.BaseAddress + "/api/token/generate";
        public static string RegisterBearerToken => BackOfficeSettings.BaseAddress + "/api/token/register";
        public static string InsertAgentAuthTokenIntoDB => BackOfficeSettings.BaseAddress + "/api/agentauth/insert";
        /// <summary>
        /// Insert, delete and validate differ only in the last segment under /api/agentauth.
        /// </summary>
        public static string DeleteAgentAuthTokenIntoDB => BackOfficeSettings.BaseAddress + "/api/agentauth/delete";
        public static string ValidateAgentAuthToken => BackOfficeSettings.BaseAddress + "/api/agentauth/validate";
        /// <summary>
        /// From here on, each path under /api/ixnezosol/ ends in a segment equal to the member
        /// name, casing included, so bookLifePolicy maps to /api/ixnezosol/bookLifePolicy.
        /// </summary>
        public static string bookLifePolicy => BackOfficeSettings.BaseAddress + "/api/ixnezosol/bookLifePolicy";
        public static string confirmOnboardingCaseCreated => BackOfficeSettings.BaseAddress + "/api/ixnezosol/confirmOnboardingCaseCreated";
        public static string EduPlanPdfCert => BackOfficeSettings.BaseAddress + "/api/ixnezosol/EduPlanPdfCert";
        public static string EformLinkMail => BackOfficeSettings.BaseAddress + "/api/ixnezosol/EformLinkMail";
        public static string EmarketingMail => BackOfficeSettings.BaseAddress + "/api/ixnezosol/EmarketingMail";
        /// <summary>
        /// The value to send is appended as the last segment; for example, "abc" gives
        /// .../encryptValue/abc.
        /// </summary>
        public static string encryptValue => BackOfficeSettings.BaseAddress + "/api/ixnezosol/encryptValue/";
        public static string EpaymentMail => BackOfficeSettings.BaseAddress + "/api/ixnezosol/EpaymentMail";
        public static string FeedbackMail => BackOfficeSettings.BaseAddress + "/api/ixnezosol/FeedbackMail";
        public static string generalBizPdfCert => BackOfficeSettings.BaseAddress + "/api/ixnezosol/generalBizPdfCert";
        public static string GenerateEppProjectionSheet => BackOfficeSettings.BaseAddress + "/api/ixnezosol/GenerateEppProjectionSheet";
        public static string generateMotorSummaryPdf => BackOfficeSettings.BaseAddress + "/api/ixnezosol/generateMotorSummaryPdf";
        /// <summary>
        /// An appended id ends the path; for example, 1001 gives .../GetAdvisorDetails/1001.
        /// </summary>
        public static string GetAdvisorDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/GetAdvisorDetails/";
        public static string getAllInstantPlanQuote => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getAllInstantPlanQuote";
        /// <summary>
        /// getBranches, getCities, getCustomerDetailsByCustomerNumber and getDSAsUnderPsS each end
        /// in /, so each expects one appended segment.
        /// </summary>
        public static string getBranches => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getBranches/";
        public static string getCities => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getCities/";
        public static string getCustomerDetailsByCustomerNumber => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getCustomerDetailsByCustomerNumber/";
        public static string getDSAsUnderPsS => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getDSAsUnderPsS/";
        /// <summary>
        /// No trailing slash here, so anything appended directly would run into the name; for
        /// example, 7 would give .../getEformsLinkBaseUrl7.
        /// </summary>
        public static string getEformsLinkBaseUrl => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getEformsLinkBaseUrl";
        public static string getEFormsProducts => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getEFormsProducts";
        public static string getOccupationList => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getOccupationList";
        /// <summary>
        /// GetPaymentResponse, getPolicyProcessingDetails and getProspectsByAgentCode end in /,
        /// while getProspectDetails between them does not.
        /// </summary>
        public static string GetPaymentResponse => BackOfficeSettings.BaseAddress + "/api/ixnezosol/GetPaymentResponse/";
        public static string getPolicyProcessingDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getPolicyProcessingDetails/";
        public static string getProspectDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getProspectDetails";
        public static string getProspectsByAgentCode => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getProspectsByAgentCode/";
        public static string getReferralLinkBaseUrl => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getReferralLinkBaseUrl";
        public static string getSBUDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getSBUDetails";
        public static string GetQuote => BackOfficeSettings.BaseAddress + "/api/ixnezosol/GetQuote";
        /// <summary>
        /// Ends in / and takes one appended id, like the other members so formed.
        /// </summary>
        public static string GetTeamManagersDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/GetTeamManagersDetails/";
        public static string getTravelCost => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getTravelCost";
        /// <summary>
        /// Takes one appended segment after the slash, while getTravelVariants below ends in ?
        /// instead.
        /// </summary>
        public static string getTravelDestinations => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getTravelDestinations/";
        /// <summary>
        /// Ends in ?, so the caller appends a query string rather than a path segment; for example,
        /// "a=1&amp;b=2" gives .../getTravelVariants?a=1&amp;b=2.
        /// </summary>
        public static string getTravelVariants => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getTravelVariants?";
        /// <summary>
        /// This and VerifyPayStackPaymentTest differ only in the last segment of the path.
        /// </summary>
        public static string InitiatePayStackPaymentTest => BackOfficeSettings.BaseAddress + "/api/ixnezosol/InitiatePayStackPaymentTest";
        public static string InsertCustomerSignature => BackOfficeSettings.BaseAddress + "/api/ixnezosol/InsertCustomerSignature";
        public static string InsertPaperFnaIntoDB => BackOfficeSettings.BaseAddress + "/api/ixnezosol/InsertPaperFnaIntoDB";
        public static string InsertPaymentDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/InsertPaymentDetails";
        public static string insertProspectDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/insertProspectDetails";
        public static string InstanPlanQuoteApi => BackOfficeSettings.BaseAddress + "/api/ixnezosol/InstanPlanQuoteApi";
        public static string InstantPlanPdfCert => BackOfficeSettings.BaseAddress + "/api/ixnezosol/InstantPlanPdfCert";
        public static string lifesavingsPdfCert => BackOfficeSettings.BaseAddress + "/api/ixnezosol/lifesavingsPdfCert";
        public static string LifeSavingsQuote => BackOfficeSettings.BaseAddress + "/api/ixnezosol/LifeSavingsQuote";
        public static string logAgentComplaint => BackOfficeSettings.BaseAddress + "/api/ixnezosol/logAgentComplaint";
        public static string logFeatureUsage => BackOfficeSettings.BaseAddress + "/api/ixnezosol/logFeatureUsage";
        public static string logReferralRate => BackOfficeSettings.BaseAddress + "/api/ixnezosol/logReferralRate";
        public static string MaxAndMinBenefit => BackOfficeSettings.BaseAddress + "/api/ixnezosol/MaxAndMinBenefit";
        /// <summary>
        /// The underscore in the member name is kept in the path segment too.
        /// </summary>
        public static string MelvetorAPI_token => BackOfficeSettings.BaseAddress + "/api/ixnezosol/MelvetorAPI_token";
        public static string PaperFNAMail => BackOfficeSettings.BaseAddress + "/api/ixnezosol/PaperFNAMail";
        public static string QuoteIdMail => BackOfficeSettings.BaseAddress + "/api/ixnezosol/QuoteIdMail";
        public static string ReferralLinkMail => BackOfficeSettings.BaseAddress + "/api/ixnezosol/ReferralLinkMail";
        public static string SavedBookingRequest => BackOfficeSettings.BaseAddress + "/api/ixnezosol/SavedBookingRequest";
        public static string sendBookingcaseId => BackOfficeSettings.BaseAddress + "/api/ixnezosol/sendBookingcaseId";
        public static string tokenCredentials => BackOfficeSettings.BaseAddress + "/api/ixnezosol/tokenCredentials";
        public static string TravelBooking => BackOfficeSettings.BaseAddress + "/api/ixnezosol/TravelBooking";
        public static string travelCertificate => BackOfficeSettings.BaseAddress + "/api/ixnezosol/travelCertificate";
        public static string updateCustomerWithAimsRecord => BackOfficeSettings.BaseAddress + "/api/ixnezosol/updateCustomerWithAimsRecord";
        public static string updateProspectDetails => BackOfficeSettings.BaseAddress + "/api/ixnezosol/updateProspectDetails";
        /// <summary>
        /// The last /api/ixnezosol path that ends in /; it takes one appended segment like the
        /// others.
        /// </summary>
        public static string verifyOnboardingStatus => BackOfficeSettings.BaseAddress + "/api/ixnezosol/verifyOnboardingStatus/";
        public static string VerifyPayStackPaymentTest => BackOfficeSettings.BaseAddress + "/api/ixnezosol/VerifyPayStackPaymentTest";
        /// <summary>
        /// The four external-agent paths share /api/agents/external and differ only in their last
        /// segment.
        /// </summary>
        public static string ExternalAgentSignIn => BackOfficeSettings.BaseAddress + "/api/agents/external/signin";
        public static string ExternalAgentFirstTimePassword => BackOfficeSettings.BaseAddress + "/api/agents/external/firstTimePassword";
        public static string ExternalAgentPasswordResetCode => BackOfficeSettings.BaseAddress + "/api/agents/external/passwordResetCode";
        public static string ExternalAgentChangePassword => BackOfficeSettings.BaseAddress + "/api/agents/external/changePassword";
        /// <summary>
        /// The commission paths return to /api/ixnezosol and have nothing after the name.
        /// </summary>
        public static string AdvisorCommission => BackOfficeSettings.BaseAddress + "/api/ixnezosol/AdvisorCommission";
        public static string PssCommission => BackOfficeSettings.BaseAddress + "/api/ixnezosol/PssCommission";
        public static string TeamManagerCommission => BackOfficeSettings.BaseAddress + "/api/ixnezosol/TeamManagerCommission";
        public static string getVehicleMakes => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getVehicleMakes";
        /// <summary>
        /// The only vehicle path ending in /; an appended id of 12 gives .../getVehicleModels/12.
        /// </summary>
        public static string getVehicleModels => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getVehicleModels/";
        /// <summary>
        /// Unlike getVehicleModels above, there is no trailing slash, so it is used without an
        /// appended segment.
        /// </summary>
        public static string getVehicleValue => BackOfficeSettings.BaseAddress + "/api/ixnezosol/getVehicleValue";
        public static string AutoGoBooking => BackOfficeSettings.BaseAddress + "/api/ixnezosol/AutoGoBooking";
    }
}
