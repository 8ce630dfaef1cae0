/*
 * Builds back-office addresses by appending fixed paths under /api/dorvano to
 * BackOfficeSettings.BaseAddress. Each property is computed again on every read, so a changed
 * environment variable shows in the next address asked for.
 */
using PrideRel.Helpers;

namespace PrideRel.Helpers.Logic
{
    /// <summary>
    /// Onboarding, reference-list and life-document paths on the back office; a path ending in / takes the id after it.
    /// </summary>
    public static class DorvaNoUrls
    {
        public static string accountCreationForm => BackOfficeSettings.BaseAddress + "/api/dorvano/accountCreationForm";
        public static string customerOnboarding => BackOfficeSettings.BaseAddress + "/api/dorvano/customerOnboarding";
        public static string customerOnboardingCase => BackOfficeSettings.BaseAddress + "/api/dorvano/customerOnboardingCase";
        public static string customerOnboardingMail => BackOfficeSettings.BaseAddress + "/api/dorvano/customerOnboardingMail";
        public static string generateLifePdfDocs => BackOfficeSettings.BaseAddress + "/api/dorvano/generateLifePdfDocs";
        public static string getCountryList => BackOfficeSettings.BaseAddress + "/api/dorvano/getCountryList";
        public static string getPolicyClass => BackOfficeSettings.BaseAddress + "/api/dorvano/getPolicyClass";
        /// <summary>
        /// The caller appends an id after the slash; for example, 7 gives
        /// .../getPolicyTypeByClassCode/7.
        /// </summary>
        public static string getPolicyTypeByClassCode => BackOfficeSettings.BaseAddress + "/api/dorvano/getPolicyTypeByClassCode/";
        public static string getProspectTitles => BackOfficeSettings.BaseAddress + "/api/dorvano/getProspectTitles";
        /// <summary>
        /// Same form: an id of 3 ends the address as .../getStatesByCountryId/3.
        /// </summary>
        public static string getStatesByCountryId => BackOfficeSettings.BaseAddress + "/api/dorvano/getStatesByCountryId/";
    }
}
