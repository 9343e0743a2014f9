/*
 * Checks that TempFile.WithExtension gives a fresh, not yet existing path in the system temp
 * folder with the given extension, and that disposing deletes anything written there.
 */
using System.IO;
using Galmeria.VideoFrameExplorer.FFMpeg;
using Xunit;

namespace Galmeria.VideoFrameExplorer.Tests
{
    public class TempFileTests
    {
        [Fact]
        public void ATempFileIsANewPathThatIsDeletedOnDispose()
        {
            string path;
            using (var tempFile = TempFile.WithExtension("bmp"))
            {
                path = tempFile.Path;

                Assert.Equal(".bmp", Path.GetExtension(path));
                // Both sides go through GetFullPath with a separator added, so trailing separators
                // do not break the comparison.
                Assert.Equal(Path.GetFullPath(Path.GetTempPath()), Path.GetFullPath(Path.GetDirectoryName(path) + Path.DirectorySeparatorChar));
                Assert.False(File.Exists(path));
                Assert.NotEqual(path, TempFile.WithExtension("bmp").Path);

                File.WriteAllText(path, "frame");
            }

            Assert.False(File.Exists(path));
        }
    }
}
