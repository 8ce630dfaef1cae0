/*
 * Holds a file's raw bytes together with its name, as a plain settable pair.
 */
namespace PrideRel.Services.Concretes.Managers
{
    public class PhotoTaken
    {
        public byte[] FileContent
        {
            get;
            set;
        }
        public string FileName
        {
            get;
            set;
        }
    }
}
