using System.Collections.Generic;

namespace PrideRel.Constants
{
    /// <summary>
    /// The folders photos are stored in, by build.
    /// </summary>
    public static class FsLocation
    {
        public const string Debug = "Debug";
        public const string Prod = "Prod";

        public static readonly Dictionary<string, string> Store = new Dictionary<string, string>
        {
            { Debug, "PrideRelDebug" },
            { Prod, "PrideRel" }
        };
    }
}
