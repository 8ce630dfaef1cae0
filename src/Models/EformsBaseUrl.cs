/*
 * Holds a single base URL as a string, with nothing else.
 */
namespace PrideRel.Models
{
    public class EformsBaseUrl
    {
        public string BaseUrl { get; set; }
    }
}
