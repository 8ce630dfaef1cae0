/*
 * Wraps a single encryptedDetails string, with its lowercase name as written.
 */
namespace PrideRel.Models
{
    public class EncryptionReq
    {
        public string encryptedDetails { get; set; }
    }
}
