using System;
using System.Diagnostics;
using System.IO;

using DVR.Basics;
using DVR.Conversion;
using DVR.Editor;
using DVR.Gui;
using DVR.Languages;
using DVR.Projects;
using DVR.TS;

namespace DVR.Function {
	/// <summary>
	/// Base class of all functions which have to be cutted (loading a reader and a cutter)
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public abstract class FunctionCutBase : FunctionBase {
		protected TSreader _reader;
		protected CutBase _cutBase;
		protected BinaryWriter _writer;

		protected IFrameChecker _frameChecker;

		/// <summary>
		/// Time of the last speed update; TrackRun resets it at the start of each track.
		/// </summary>
		private DateTime lastUpdatedPB;

		/// <summary>
		/// Bytes the reader had read at the last speed update; TrackRun sets it once the movie index is built.
		/// </summary>
		private long mLastBytesReadPB;

		/// <summary>
		/// This method will be called when the function gets some tracks to work with
		/// </summary>
		public override bool Setup(VideoTrackList tracks) {
			base.Setup(tracks);
			return true;
		} // Setup

		/// <summary>
		/// Setup required in each track
		/// </summary>
		protected override bool TrackSetup(VideoTrack track) {
			// The order matters: the reader from CreateMediaInfo and the output directory must
			// exist before the cutter, frame checker and writer are created.
			if (CreateMediaInfo(track)) {
				if (GetOutputDirectory()) {
					if (CheckTargetFileSystem()) {
						CreateCutter();
						CreateFrameChecker();
						CreateWriter(); // needs an info if reader was initialized
						return true;
					}
				}
			}
			return false;
		} // TrackSetup

		/// <summary>
		/// Check if target filesystem is capable to handle all needed data.
		/// </summary>
		protected virtual bool CheckTargetFileSystem() {
			return true;
		} // CheckTargetFileSystem


		/// <summary>
		/// Creates the hd/sd reader
		/// </summary>
		protected virtual bool CreateMediaInfo(VideoTrack track) {
			try {
				// Reading the file size here is what proves the file can be opened; an exception
				// shows a message and fails the track.
				Debug.WriteLine("Function_FunctionCutBase: FileSize=" + Utils.StringKilometer(Utils.FileSize64(track.OriginalFileName)));
			} catch (Exception e) {
				MessageBox.ExceptionText = e.Message;
				MessageBox.Show(Utils.GiveApplicationText(LanguageSupport.Instance.Tab5_CouldNotLoadFile, track.FileName), LanguageSupport.Instance.General_ThisFileCannotBeOpened);
				return false;
			}

			return true;
		} // CreateMediaInfo

		/// <summary>
		/// Creates the frame checker or does nothing (default)
		/// </summary>
		protected virtual void CreateFrameChecker() {
		} // CreateFrameChecker

		/// <summary>
		/// Whether this conversion has output directory
		/// </summary>
		protected virtual bool GetOutputDirectory() {
			return true;
		} // GetOutputDirectory

		/// <summary>
		/// Create the cutter for the track (maybe track-based)
		/// </summary>
		protected virtual void CreateCutter() {
		} // CreateCutter

		/// <summary>
		/// Create the writer for the track (maybe track-based)
		/// </summary>
		protected virtual void CreateWriter() {
		} // CreateWriter

		/// <summary>
		/// Show speed and remaining time in progress bar
		/// </summary>
		protected void ShowProgress() {
			DateTime now = DateTime.Now;

			// The speed display is refreshed at most once per second.
			if ((now - lastUpdatedPB).TotalMilliseconds > 1000) {
				double bytesPerSecond;

				// Bytes read since the last update divided by seconds elapsed; e.g. 2,097,152 bytes
				// over 2 s gives 1,048,576 B/s, shown as 1024 KB/s.
				bytesPerSecond = ((_reader.BytesRead - mLastBytesReadPB) / ((now - lastUpdatedPB).TotalMilliseconds / 1000));
				OperationProgressBar.Instance.SetSpeed(bytesPerSecond / 1024);

				lastUpdatedPB = now;
				mLastBytesReadPB = _reader.BytesRead;
			}
		} // ShowProgress

		/// <summary>
		/// Executes the work for one track
		/// </summary>
		protected override void TrackRun(VideoTrack track) {
			// The cutter is reset and re-initialised for each track, since the reader and frame
			// checker are per track.
			_cutBase.Clear();
			_cutBase.CreateMovieIndex = true;
			_cutBase.Init(_reader, _frameChecker);
			_cutBase.Progress += OnCutBase_Progress;

			lastUpdatedPB = DateTime.Now;
			mLastBytesReadPB = _reader.BytesRead;

			try {
				// Catch any progress events that the reader raises

				foreach (CutArea aktCutArea in track.CutAreaHandling.CutAreas) {
					// Areas whose start is not before their end are skipped instead of being cut.
					if (aktCutArea.LocationStart >= aktCutArea.LocationEnd) continue; // Refuse wrong areas at runtime
					_cutBase.Cut(aktCutArea, _writer);
				}
			} catch (ProcessCancelledException) {
				// Empty on purpose
			} finally {
				// Unsubscribe in finally so a reused cutter does not forward progress twice on the
				// next track.
				_cutBase.Progress -= OnCutBase_Progress;
			} // try-catch-finally
		} // TrackRun

		/// <summary>
		/// Handles the cancellation
		/// </summary>
		protected override void OnCancelled(object sender, EventArgs e) {
			// The function's flag stops the run before the next track; each cut area of the
			// current track stops the cut that is running.
			base.OnCancelled(sender, e);
			foreach (CutArea aktCutArea in _videoTrack.CutAreaHandling.CutAreas) {
				aktCutArea.RequestCancel = true;
			}
		} // OnCancelled

		/// <summary>
		/// Used to forward cutter progress events to the parent (function) 
		/// </summary>
		protected void OnCutBase_Progress(object sender, int progress) {
			RaiseProgress(progress);
			ShowProgress();
		} // OnCutBase_Progress

		/// <summary>
		/// Tidy up after a track has been processed
		/// </summary>
		protected override void TrackDone(VideoTrack track) {
			// The writer can be null (no writer created), so only it is checked.
			_reader.Close();
			if (_writer != null) _writer.Close();
		} // TrackDone
	} // FunctionCutBase
} // namespace
