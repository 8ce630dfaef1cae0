namespace PrideRel.Constants
{
    public static class ValueConstants
    {
        /// <summary>
        /// The sync stamp that means no sync has happened yet.
        /// </summary>
        public const string DB_ZERO_PLUS_DATE = "1753-01-01T01:01:01+01:00";
    }
}
