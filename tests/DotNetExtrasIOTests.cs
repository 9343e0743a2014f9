/*
 * Checks DigitalInfoSize formatting and unit arithmetic and the PathHelper helpers. Paths are
 * built from the temp folder with Path.Combine, so the expected values match on any machine.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Galmeria.DotNetExtras.IO;
using Xunit;

namespace Galmeria.VideoFrameExplorer.Tests
{
    public class DotNetExtrasIOTests
    {
        [Fact]
        public void SizesPrintInTheirShortestUnit()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The invariant culture fixes the decimal separator as a dot for the expected strings.
            // The previous culture is restored in finally.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                // 1572864 bytes is 1536 KB or 1.5 MB, and MB is the unit expected here.
                Assert.Equal("1.5 MB", DigitalInfoSize.FromBytesToUnitWithShortestSize(1572864).ToString());
                Assert.Equal("2.0 KB", DigitalInfoSize.FromBytes(2048).ToKilobytes().ToString("{0:#0.0} {0:u}"));
                // A provider without the size formatter falls back to it.
                Assert.Equal("1.5 MB", DigitalInfoSize.FromBytesToUnitWithShortestSize(1572864).ToString(CultureInfo.InvariantCulture));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void OperatorsRejectSizesOfDifferentUnits()
        {
            Assert.Equal(2048M, (DigitalInfoSize.FromKilobytes(1) + DigitalInfoSize.FromKilobytes(1)).ToBytes().Value);
            // Adding 1 KB to 512 bytes throws rather than converting, while two kilobyte values
            // add up to 2048 bytes.
            Assert.Throws<Exception>(() => DigitalInfoSize.FromKilobytes(1) + DigitalInfoSize.FromBytes(512));
        }

        [Fact]
        public void PathHelperBuildsPaths()
        {
            string folder = Path.Combine(Path.GetTempPath(), "videos");

            Assert.Equal(Path.Combine(folder, "new.avi"), PathHelper.ChangeFileNameWithoutExtension(Path.Combine(folder, "old.avi"), "new"));
            // The first invalid file-name character is removed, not replaced, leaving "ab.png".
            Assert.Equal("ab.png", PathHelper.MakeValidFileName("a" + Path.GetInvalidFileNameChars()[0] + "b.png"));
            // CombineAsPath is called on the folder string and joins each part in order.
            Assert.Equal(Path.Combine(folder, "Frames", "Frame 0.png"), folder.CombineAsPath("Frames", "Frame 0.png"));
        }
    }
}
