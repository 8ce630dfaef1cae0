using System.Collections.Generic;

namespace PrideRel.Models
{
    /// <summary>A reference list from the back office.</summary>
    public class SyncDataSample
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
        public List<ResultSample> ReturnedObject { get; set; } = new List<ResultSample>();
    }
}
