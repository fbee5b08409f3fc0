using System;
using System.IO;

namespace DVR.Basics {
	/// <summary>
	/// The program's settings; they are not stored in a file
	/// </summary>
	public class AppSettings {
		private static readonly AppSettings mInstance = new AppSettings();

		private string mSettingsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DVR");
		private bool mInOpenDir = true;

		/// <summary>
		/// Returns the settings of the program
		/// </summary>
		public static AppSettings Instance {
			get {
				return mInstance;
			}
		} // Instance

		/// <summary>
		/// Returns the folder of the program's data
		/// </summary>
		public string SettingsDir {
			get {
				return mSettingsDir;
			}
			set {
				mSettingsDir = value;
			}
		} // SettingsDir

		/// <summary>
		/// Returns whether the outputs are written beside the recording
		/// </summary>
		public bool InOpenDir {
			get {
				return mInOpenDir;
			}
			set {
				mInOpenDir = value;
			}
		} // InOpenDir
	} // AppSettings
} // namespace
