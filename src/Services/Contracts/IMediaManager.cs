namespace PrideRel.Services.Contracts
{
    /// <summary>The device's media, as the pages that take pictures are handed it.</summary>
    public interface IMediaManager
    {
    }
}
