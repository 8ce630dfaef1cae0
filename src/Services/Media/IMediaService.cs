using System.IO;
using System.Threading.Tasks;

namespace PrideRel.Services.Media
{
    public interface IMediaService
    {
        /// <summary>Takes a photo; null when none was taken.</summary>
        Task<Stream> PickFromCamera();
    }
}
