/*
 * Action result that hands back a file as an open stream, a byte array or a path, along with its
 * type and name. Each file constructor fills one of the three forms and leaves the other two null,
 * so a consumer must check which one is set. The bare constructor sets no file at all.
 */
using System.IO;

namespace Konstrukt.Configuration.Actions
{
    public class KonstruktFileActionResult : KonstruktActionResult
    {
        public Stream FileStream { get; }
        public byte[] FileBytes { get; }
        public string FilePath { get; }
        public string FileType { get; }
        public string FileName { get; }

        public KonstruktFileActionResult(bool success, KonstruktActionNotification notification = null) : base(success, notification)
        {
        }

        /// <summary>
        /// The stream is stored as given; nothing here reads, rewinds or disposes it.
        /// </summary>
        public KonstruktFileActionResult(bool success, Stream fileStream, string fileType, string fileName, KonstruktActionNotification notification = null) : base(success, notification)
        {
            this.FileStream = fileStream;
            this.FileType = fileType;
            this.FileName = fileName;
        }

        public KonstruktFileActionResult(bool success, byte[] fileBytes, string fileType, string fileName, KonstruktActionNotification notification = null) : base(success, notification)
        {
            this.FileBytes = fileBytes;
            this.FileType = fileType;
            this.FileName = fileName;
        }

        public KonstruktFileActionResult(bool success, string filePath, string fileType, string fileName, KonstruktActionNotification notification = null) : base(success, notification)
        {
            this.FilePath = filePath;
            this.FileType = fileType;
            this.FileName = fileName;
        }
    }
}
