namespace PrideRel.Models
{
    public class EncryptResponse
    {
    }
}
