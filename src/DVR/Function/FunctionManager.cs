using System;
using System.IO;
using System.Reflection;
using System.Text;
using DVR.Basics;
using DVR.Editor;
using DVR.Gui;
using DVR.Languages;
using DVR.Projects;
using DVR.TS;
using DVR.Conversion;
using Timelines;

namespace DVR.Function {
	/// <summary>
	/// Interface of the static class module for manage function
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public static class FunctionManager {

		/// <summary>
		/// Progress handler procedure type
		/// </summary>
		public delegate void ProgressHandler(object sender, int progress);

		private static EventHandler mOpenProgress;
		private static ProgressHandler mProgress;
		private static EventHandler mOutOfDiskspace;
		/// <summary>
		/// This is a single static flag shared by every function run through the manager, so only
		/// one job can be tracked at a time.
		/// </summary>
		private static bool mCancelled;

		/// <summary>
		/// Handles the function's Progress event to update the overall task
		/// list (lower part) but also the operation progress bar
		/// </summary>
		private static void Function_Progress(object sender, int progress) {
			// The null-conditional invoke lets progress be raised with no subscriber attached.
			mProgress?.Invoke(sender, progress);
		} // Function_Progress

		/// <summary>
		/// Handles the fuction's NextProgressSegment event 
		/// </summary>
		private static void Function_NextProgressSegment(object sender, EventArgs e) {
			// A new progress segment is reported to listeners as progress 0, so the bar restarts
			// instead of showing a separate event.
			Function_Progress(sender, 0);
		} // Function_NextProgressSegment

		/// <summary>
		/// Attaches the progress handlers to the function and resets the cancel state
		/// </summary>
		private static bool Function_Preload(FunctionBase function) {
			// Reset before the run so a cancel left over from the previous job does not stop this
			// one at once.
			mCancelled = false;
			function.Progress += Function_Progress;
			function.NextProgressSegment += Function_NextProgressSegment;
			return true;
		} // Function_Preload

		/// <summary>
		/// Returns whether the running function has been cancelled
		/// </summary>
		private static bool Function_IsCancelled() {
			return mCancelled;
		} // Function_IsCancelled

		/// <summary>
		/// Prepares and runs the function. Returns true if it has completed
		/// </summary>
		private static bool Function_PreloadAndRun(FunctionBase function) {
			if (!Function_Preload(function)) return false;
			// Listeners are told the job is opening before Run starts, so they can show the
			// progress UI first.
			RaiseOpenProgress(function);
			if (!function.Run()) return false;
			// A run that completes after the user has cancelled still counts as not completed.
			return !Function_IsCancelled();
		} // Function_PreloadAndRun

		/// <summary>
		/// Finishes the function and detaches the progress handlers
		/// </summary>
		private static void Function_PostProcess(FunctionBase function) {
			// Done raises progress 0 while the handlers are still attached, so listeners see the
			// bar reset before detaching.
			function.Done();
			function.Progress -= Function_Progress;
			function.NextProgressSegment -= Function_NextProgressSegment;
		} // Function_PostProcess

		/// <summary>
		/// Converts selected files to .ts
		/// </summary>
		public static void ConvertToTS(VideoTrackList tracks) {
			// Start
			if (!Support_SegmentCounts(tracks)) return;
			// Segment check comes first so no function object is built for a track without
			// segments.
			FunctionCutOriginal f = new FunctionCutOriginal();
			f.HandlingId = HandlingId.ToTS;
			// If Setup fails the function returns without post-processing; nothing has been
			// subscribed yet at that point.
			if (!f.Setup(tracks)) return;
			if (Function_PreloadAndRun(f)) { }
			// Runs whether or not the job completed or was cancelled, so handlers are always
			// detached after a run.
			Function_PostProcess(f);
		} // ConvertToTS

		/// <summary>
		/// Converts selected recordings to .m2ts
		/// </summary>
		public static void ConvertToM2TS(VideoTrackList tracks) {
			if (!Support_SegmentCounts(tracks)) return;
			FunctionCutOriginal f = new FunctionCutOriginal();
			f.HandlingId = HandlingId.ToM2TS;
			if (!f.Setup(tracks)) return;
			if (Function_PreloadAndRun(f)) { }
			Function_PostProcess(f);
		} // ConvertToM2TS

		/// <summary>
		/// Extracts video and audio from recordings and saves as .mpg-file
		/// </summary>
		public static void CutDevice(VideoTrackList tracks) {
			if (!Support_SegmentCounts(tracks)) return;
			FunctionCutOriginal f = new FunctionCutOriginal();
			f.HandlingId = HandlingId.CutDevice;
			if (!f.Setup(tracks)) return;
			if (Function_PreloadAndRun(f)) { }
			Function_PostProcess(f);
		} // CutDevice

		/// <summary>
		/// Demuxes recordings and saves video and audio as .m2p and .m2a
		/// </summary>
		public static void Demux(VideoTrackList tracks) {
			if (!Support_SegmentCounts(tracks)) return;
			FunctionCutOriginal f = new FunctionCutOriginal();
			f.HandlingId = HandlingId.Demux;
			if (!f.Setup(tracks)) return;
			if (Function_PreloadAndRun(f)) { }
			Function_PostProcess(f);
		} // Demux

		/// <summary>
		/// Creates a preview image and returns its file name
		/// </summary>
		public static string Preview(VideoTrack track, Timestamp time) {
			string fileName = "";
			// The extractor is disposed also when Extract throws.
			ImageExtractor imageExtractor = new ImageExtractor(track.OriginalFileName, track.IsHD, true);
			try {
				string tmpFileName = imageExtractor.Extract(time);
				// An empty name from Extract means no image; the method then returns "".
				if (tmpFileName != "") {
					fileName = tmpFileName;
				}
			} finally {
				imageExtractor.Dispose();
			}
			return fileName;
		} // Preview

		/// <summary>
		/// Show a list of all detected errors in the loaded tracks
		/// </summary>
		public static void ScanErrors(VideoTrackList tracks) {
			if (!Support_SegmentCounts(tracks)) return;
			StringBuilder text = new StringBuilder();
			foreach (VideoTrack track in tracks) {
				TSreader reader = new TSreader(track.OriginalFileName, track.IsHD);
				while (reader.ReadPacket() != null) { }
				reader.Close();
				text.AppendLine(track.VisibleFileName);
				if (reader.Errors.Count == 0) text.AppendLine(LanguageSupport.Instance.Scan_NoErrors);
				foreach (string error in reader.Errors) text.AppendLine(error);
			}
			MessageBox.Show(text.ToString(), LanguageSupport.Instance.Scan_ErrorsCaption);
		} // ScanErrors

		/// <summary>
		/// Scans the tracks and returns the result for a links scan.
		/// Returns TRUE to interrupt the ScanAdvertising operation.
		/// </summary>
		public static bool ScanAdvertising(VideoTrackList tracks) {
			return ScanAdvertising(tracks, false);
		} // ScanAdvertising

		/// <summary>
		/// Scans the tracks and returns the result for a links scan.
		/// Returns TRUE to interrupt the ScanAdvertising operation.
		/// </summary>
		public static bool ScanAdvertising(VideoTrackList tracks, bool intense) {
			PassthroughFunction f = new PassthroughFunction();
			if (!f.Setup(tracks)) return true;
			bool completed = Function_PreloadAndRun(f);
			Function_PostProcess(f);
			return !completed;
		} // ScanAdvertising

		public static bool HasFormatChanges(VideoTrack track) {
			// Format changes are detected only by a marker file in the settings' mpg-info folder,
			// named after the visible file name without extension.
			string sDataDirectory = AppSettings.Instance.SettingsDir + Path.DirectorySeparatorChar + "mpg-info";
			string sFilePrefix = sDataDirectory + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(track.VisibleFileName) + "_";
			return File.Exists(sFilePrefix + "formatchanges.txt");
		} // HasFormatChanges

		// *********************************************************************
		// * completions
		// *********************************************************************

		/// <summary>
		/// Fired when the file is loading (OpenProgress)
		/// </summary>
		public static event EventHandler OpenProgress {
			add {
				// Locking on the type object serialises add and remove of the static handlers
				// across threads.
				lock (typeof(FunctionManager)) {
					mOpenProgress = (EventHandler) Delegate.Combine(mOpenProgress, value);
				}
			}
			remove {
				lock (typeof(FunctionManager)) {
					mOpenProgress = (EventHandler) Delegate.Remove(mOpenProgress, value);
				}
			}
		} // OpenProgress

		/// <summary>
		/// Raises an OpenProgress event
		/// </summary>
		public static void RaiseOpenProgress(FunctionBase function) {
			// The function is passed as the sender, with null event args.
			mOpenProgress?.Invoke(function, null);
		} // RaiseOpenProgress

		/// <summary>
		/// Fired when a progress step is taken by the function
		/// </summary>
		public static event ProgressHandler Progress {
			add {
				lock (typeof(FunctionManager)) {
					mProgress = (ProgressHandler) Delegate.Combine(mProgress, value);
				}
			}
			remove {
				lock (typeof(FunctionManager)) {
					mProgress = (ProgressHandler) Delegate.Remove(mProgress, value);
				}
			}
		} // Progress


		/// <summary>
		/// Fired when something cannot be stored (because there's to little space left)
		/// </summary>
		public static event System.EventHandler OutOfDiskspace {
			add {
				lock (typeof(FunctionManager)) {
					mOutOfDiskspace = (EventHandler) Delegate.Combine(mOutOfDiskspace, value);
				}
			}
			remove {
				lock (typeof(FunctionManager)) {
					mOutOfDiskspace = (EventHandler) Delegate.Remove(mOutOfDiskspace, value);
				}
			}
		} // OutOfDiskspace


		/// <summary>
		/// Raises an OutOfDiskspace event
		/// </summary>
		public static void RaiseOutOfDiskspace(VideoTrackList tracks) {
			// The track list is passed as the sender so listeners can tell which job ran out of
			// space.
			mOutOfDiskspace?.Invoke(tracks, null);
		} // RaiseOutOfDiskspace


		/// <summary>
		/// Returns wether running function should cancel
		/// </summary>
		public static bool Cancelled {
			get {
				return mCancelled;
			}
			set {
				// Setting this from the UI is what Function_PreloadAndRun checks after Run
				// returns.
				mCancelled = value;
			}
		} // Cancelled


		/// <summary>
		/// Helper for function setups: Returns wether all tracks are supported
		/// </summary>
		private static bool Support_SegmentCounts(VideoTrackList tracks) {
			foreach (VideoTrack track in tracks) {
				// A track with no segments stops the whole job after showing a message naming that
				// track.
				if (track.SegmentInformation.Count < 1) {
					MessageBox.Show(LanguageSupport.Instance.Tab5_NoSegmentsinrecording, Utils.GetFilename(track.FileName));
					return false;
				}
			}
			return true;
		} // Support_SegmentCounts
	} // FunctionManager
} // namespace
