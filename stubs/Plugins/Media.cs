// Stand-in for Plugin.Media (the phone's camera, a device): a photo is a picture file whose path
// the console is asked for (through PathRequested, which the platform sets).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public int CompressionQuality { get; set; }
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        /// <summary>Asks for a file path with the given prompt; null or an empty answer cancels.</summary>
        public static Func<string, string> PathRequested { get; set; }

        public static CrossMedia Current { get; } = new CrossMedia();

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var path = PathRequested?.Invoke("camera: path of the picture file");
            return Task.FromResult(string.IsNullOrWhiteSpace(path) ? null : new MediaFile(path.Trim()));
        }
    }
}
