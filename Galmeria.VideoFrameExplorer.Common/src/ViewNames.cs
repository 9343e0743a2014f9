/*
 * String constants naming the dialogs, the file tab and two panel controls; each value equals its
 * field name.
 */
namespace Galmeria.VideoFrameExplorer.Common
{
    public static class ViewNames
    {
        public const string OptionDialog = "OptionDialog";
        public const string ExtractFrameDialog = "ExtractFrameDialog";
        public const string ProgressDialog = "ProgressDialog";
        public const string FacebookGroupDialog = "FacebookGroupDialog";
        public const string FileTab = "FileTab";

        public const string SettingsPanelControl = "SettingsPanelControl";
        public const string AboutPanelControl = "AboutPanelControl";
    }
}
