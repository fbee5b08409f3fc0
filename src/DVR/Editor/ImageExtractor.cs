using System;
using System.Diagnostics;
using System.IO;
using DVR.Basics;

namespace DVR.Editor {
	/// <summary>
	/// Takes a picture of a recording as a PNG file; ffmpeg decodes it
	/// </summary>
	public class ImageExtractor : IDisposable {
		private string mFileName;
		private bool mIsHD;
		private bool mDeinterlace;
		private Process mProcess;

		/// <summary>
		/// Creates the extractor for the recording
		/// </summary>
		public ImageExtractor(string fileName, bool isHD, bool deinterlace) {
			mFileName = fileName;
			mIsHD = isHD;
			mDeinterlace = deinterlace;
		} // ImageExtractor

		/// <summary>
		/// Has ffmpeg write the frame as a PNG file in the temporary folder; returns its path, or "" when no image was written
		/// </summary>
		public string Extract(Timestamp time) {
			string imageFileName = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(mFileName) + "_" + time.FrameCount + ".png");
			File.Delete(imageFileName);
			ProcessStartInfo startInfo = new ProcessStartInfo("ffmpeg");
			string filter = "select=eq(n\\," + time.FrameCount + ")" + (mDeinterlace ? ",yadif" : "");
			foreach (string argument in new string[] { "-v", "error", "-y", "-i", mFileName, "-vf", filter, "-frames:v", "1", imageFileName }) {
				startInfo.ArgumentList.Add(argument);
			}
			mProcess = Process.Start(startInfo);
			mProcess.WaitForExit();
			return File.Exists(imageFileName) ? imageFileName : "";
		} // Extract

		/// <summary>
		/// Ends and releases an ffmpeg process still running
		/// </summary>
		public void Dispose() {
			if (mProcess == null) return;
			if (!mProcess.HasExited) mProcess.Kill();
			mProcess.Dispose();
			mProcess = null;
		} // Dispose
	} // ImageExtractor
} // namespace
