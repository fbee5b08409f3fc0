using System;
using System.IO;

namespace DVR.Basics {
	/// <summary>
	/// Helpers for file names, numbers, texts and folders
	/// </summary>
	public static class Utils {

		/// <summary>
		/// File systems that can't hold a file of 4 GB or more
		/// </summary>
		private static readonly string[] mFatFormats = { "vfat", "msdos", "FAT32" };

		/// <summary>
		/// Returns the file name part of the path
		/// </summary>
		public static string GetFilename(string path) {
			return Path.GetFileName(path);
		} // GetFilename

		/// <summary>
		/// Returns the number with thousands separators
		/// </summary>
		public static string StringKilometer(long value) {
			return value.ToString("#,0");
		} // StringKilometer

		/// <summary>
		/// Returns the length of the file; throws when the file can't be opened
		/// </summary>
		public static long FileSize64(string path) {
			using (FileStream stream = File.OpenRead(path)) {
				return stream.Length;
			}
		} // FileSize64

		/// <summary>
		/// Returns the text with its {0} replaced by value
		/// </summary>
		public static string GiveApplicationText(string text, string value) {
			return text.Replace("{0}", value);
		} // GiveApplicationText

		/// <summary>
		/// Returns true when the folder lies on a FAT file system
		/// </summary>
		public static bool CheckIfStillFat32(string folder) {
			string path = Path.GetFullPath(folder) + Path.DirectorySeparatorChar;
			string format = null;
			int length = -1;
			foreach (DriveInfo drive in DriveInfo.GetDrives()) {
				string root = drive.RootDirectory.FullName.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				if (path.StartsWith(root) && root.Length > length) {
					length = root.Length;
					format = drive.DriveFormat;
				}
			}
			return Array.IndexOf(mFatFormats, format) >= 0;
		} // CheckIfStillFat32

		/// <summary>
		/// Sets result to the recording's folder when inOpenDir is set or current is empty, else to current; returns whether result exists
		/// </summary>
		public static bool DetermineOutputDirectory(string fileName, bool inOpenDir, string current, out string result) {
			result = (inOpenDir || string.IsNullOrEmpty(current)) ? Path.GetDirectoryName(Path.GetFullPath(fileName)) : current;
			return Directory.Exists(result);
		} // DetermineOutputDirectory

		/// <summary>
		/// Returns the name with each character that a file name can't hold replaced by _
		/// </summary>
		public static string ConvertToValidFilenameChars(string name) {
			foreach (char invalid in Path.GetInvalidFileNameChars()) {
				name = name.Replace(invalid, '_');
			}
			return name;
		} // ConvertToValidFilenameChars
	} // Utils
} // namespace
