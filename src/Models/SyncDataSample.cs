namespace PrideRel.Models
{
    public class SyncDataSample
    {
    }
}
