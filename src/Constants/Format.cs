namespace PrideRel.Constants
{
    /// <summary>
    /// The file name photos are stored under.
    /// </summary>
    public static class Format
    {
        public const string Extension = "photo.jpg";
    }
}
