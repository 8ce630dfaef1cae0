using PrideRel.Constants;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PrideRel.Services.Media
{
    public class MediaService : IMediaService, Contracts.IMediaManager
    {
        #region Field(s)

        private static MediaFile _file;

        #endregion       

        #region Method(s)

        public async Task<Stream> PickFromCamera()
        {
            await CrossMedia.Current.Initialize();

            var options = new StoreCameraMediaOptions
            {
                CompressionQuality = 50
            };

#if DEBUG
                options.Directory = FsLocation.Store[FsLocation.Debug];
#else
            options.Directory = FsLocation.Store[FsLocation.Prod];
#endif

            options.Name = Format.Extension;

            _file = await CrossMedia.Current.TakePhotoAsync(options);

            return _file?.GetStream();
        }

        #endregion
    }
}
