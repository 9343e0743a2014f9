namespace Galmeria.VideoFrameExplorer.Common
{
    /// <summary>
    /// The interface of settings panel
    /// </summary>
    public interface ISettingsPanel
    {
        /// <summary>
        /// Initializes the settings panel.
        /// </summary>
        void Init();
    }
}
