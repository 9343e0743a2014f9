using System;
using System.IO;

namespace Galmeria.VideoFrameExplorer.FFMpeg
{
    /// <summary>
    /// A unique path in the temp folder, deleted on Dispose. The file itself is not created, so a
    /// tool can write it without being asked to overwrite it.
    /// </summary>
    public sealed class TempFile : IDisposable
    {
        private TempFile(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public static TempFile WithExtension(string extension)
        {
            return new TempFile(System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + "." + extension));
        }

        public void Dispose()
        {
            if (File.Exists(Path))
            {
                File.Delete(Path);
            }
        }
    }
}
