// Stand-in for Plugin.FilePicker (the phone's file picker, a device): a picked file is a file
// whose path the console is asked for (through CrossMedia.PathRequested, which the platform sets).
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;
using Plugin.Media;

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public FileData(string filePath)
        {
            FilePath = filePath;
            FileName = Path.GetFileName(filePath);
            DataArray = File.ReadAllBytes(filePath);
        }

        public string FileName { get; set; }
        public string FilePath { get; }
        public byte[] DataArray { get; }

        public Stream GetStream() => new MemoryStream(DataArray);
    }
}

namespace Plugin.FilePicker
{
    public class CrossFilePicker
    {
        public static CrossFilePicker Current { get; } = new CrossFilePicker();

        /// <summary>Null when the user cancels (an empty answer).</summary>
        public Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var path = CrossMedia.PathRequested?.Invoke("file picker: path of the file");
            return Task.FromResult(string.IsNullOrWhiteSpace(path) ? null : new FileData(path.Trim()));
        }
    }
}
