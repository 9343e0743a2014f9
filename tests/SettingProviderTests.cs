/*
 * Sets every setting through one SettingProvider, saves, and reads the values back through a
 * second instance. This shows the values are held in storage shared between instances, not in the
 * object itself. Reset on the first instance is then visible through the second.
 */
using Galmeria.VideoFrameExplorer.Common.Providers;
using Xunit;

namespace Galmeria.VideoFrameExplorer.Tests
{
    public class SettingProviderTests
    {
        [Fact]
        public void SavedValuesAreReadBackAndResetRestoresTheDefaults()
        {
            var settingProvider = new SettingProvider();

            settingProvider.ColumnCount = 5;
            settingProvider.RowCount = 7;
            settingProvider.ImageWidth = 640;
            settingProvider.Advertisement = "My videos";
            settingProvider.ShowFacebookDialog = false;
            settingProvider.Save();

            var reader = new SettingProvider();
            Assert.Equal(5, reader.ColumnCount);
            Assert.Equal(7, reader.RowCount);
            Assert.Equal(640, reader.ImageWidth);
            Assert.Equal("My videos", reader.Advertisement);
            Assert.False(reader.ShowFacebookDialog);

            settingProvider.Reset();

            // These are the defaults after Reset: two columns, two rows and a width of 300.
            Assert.Equal(2, reader.ColumnCount);
            Assert.Equal(2, reader.RowCount);
            Assert.Equal(300, reader.ImageWidth);
            Assert.Equal("http://videoframeexplorer.example", reader.Advertisement);
            Assert.True(reader.ShowFacebookDialog);
        }
    }
}
