/*
 * Implements ISettingProvider by forwarding every property to Settings.Default, the application's
 * settings. Setters only change values in memory until Save writes them out, and Reset restores
 * the default values.
 */
using Galmeria.VideoFrameExplorer.Common.Properties;
using Galmeria.VideoFrameExplorer.Common.Providers.Interfaces;
using System.ComponentModel.Composition;
namespace Galmeria.VideoFrameExplorer.Common.Providers {
	/// <summary>
	/// Exporting under the interface type lets importers of ISettingProvider receive this class.
	/// </summary>
	[Export(typeof(ISettingProvider))]
	public class SettingProvider : ISettingProvider {
		public int ColumnCount {
			get {
				return Settings.Default.ColumnCount;
			}
			set {
				Settings.Default.ColumnCount = value;
			}
		}
		public int RowCount {
			get {
				return Settings.Default.RowCount;
			}
			set {
				Settings.Default.RowCount = value;
			}
		}
		public int ImageWidth {
			get {
				return Settings.Default.ImageWidth;
			}
			set {
				Settings.Default.ImageWidth = value;
			}
		}
		public string Advertisement {
			get {
				return Settings.Default.Advertisement;
			}
			set {
				Settings.Default.Advertisement = value;
			}
		}
		public bool ShowFacebookDialog {
			get {
				return Settings.Default.ShowFacebookDialog;
			}
			set {
				Settings.Default.ShowFacebookDialog = value;
			}
		}
		public void Reset() {
			Settings.Default.Reset();
		}
		public void Save() {
			Settings.Default.Save();
		}
	}
}
