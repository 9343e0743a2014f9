/*
 * Settings contract covering layout counts, image width, advertisement text and a dialog flag,
 * with Reset and Save.
 */
namespace Galmeria.VideoFrameExplorer.Common.Providers.Interfaces
{
    public interface ISettingProvider
    {
        int ColumnCount { get; set; }

        int RowCount { get; set; }
        
        int ImageWidth { get; set; }

        string Advertisement { get; set; }

        void Reset();

        void Save();

        bool ShowFacebookDialog { get; set; }
    }
}
