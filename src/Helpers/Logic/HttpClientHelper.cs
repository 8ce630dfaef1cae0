namespace PrideRel.Helpers.Logic
{
    /// <summary>
    /// Logical's shared client field; every call builds its own HttpClient.
    /// </summary>
    public class HttpClientHelper
    {
    }
}
