using System;

namespace PrideRel.Helpers
{
    /// <summary>
    /// The back office's address: the one setting every URL class reads (environment variable
    /// PRIDEREL_BACKOFFICE, else this machine).
    /// </summary>
    public static class BackOfficeSettings
    {
        public static string BaseAddress => (Environment.GetEnvironmentVariable("PRIDEREL_BACKOFFICE") ?? "http://127.0.0.1:5080").TrimEnd('/');
    }
}
