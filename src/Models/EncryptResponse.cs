/*
 * Wraps one encrypted value, held as a string, with nothing else.
 */
namespace PrideRel.Models
{
    public class EncryptResponse
    {
        public string EncryptedValue { get; set; }
    }
}
