using System;

using DVR.Basics;
using DVR.Gui;
using DVR.Languages;
using DVR.Projects;

namespace DVR.Function {
	/// <summary>
	/// Base class of all functions
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public abstract class FunctionBase {

		/// <summary>
		/// Progress event handler type
		/// </summary>
		public delegate void ProgressHandler(object sender, int progress);

		private ProgressHandler mProgress;
		private EventHandler mNextProgressSegment;

		/// <summary>
		/// Contains the directory where to put the results in
		/// </summary>
		protected string _outputDirectory;

		/// <summary>
		/// Contains the working track
		/// </summary>
		protected VideoTrack _videoTrack;

		/// <summary>
		/// Contains the working track list
		/// </summary>
		private VideoTrackList mVideoTracks;

		/// <summary>
		/// Contains wether function has been cancelled
		/// </summary>
		private bool mCancelled;

		/// <summary>
		/// Contains wether function has an error
		/// </summary>
		private bool mError;

		/// <summary>
		/// Setup the function (and all its child functions too)
		/// </summary>
		public virtual bool Setup(VideoTrackList tracks) {
			// Set tracks
			mVideoTracks = tracks;
			OperationProgressBar.Instance.Cancelled += OnCancelled;
			// The base setup always succeeds; subclasses add their own checks.
			return true; // Proceed
		} // Setup

		/// <summary>
		/// Does the work. If returns false, manager will reposition tasks
		/// </summary>
		public virtual bool Run() {
			// Tracks are processed in list order; the first failing TrackSetup stops the run and
			// leaves later tracks untouched.
			foreach (VideoTrack track in mVideoTracks) {
				// The current track is stored before TrackSetup because setup steps read it
				// through _videoTrack.
				_videoTrack = track;
				// A failed setup returns without calling TrackDone for that track.
				if (!TrackSetup(track)) return false;
				try {
					TrackRun(track); // execute track
				} finally {
					TrackDone(track);
				}
				// A cancel stops the run before the next track and counts as not completed.
				if (Cancelled) return false;
			}

			return true; // Proceed
		} // Run

		/// <summary>
		/// Call when your function is done (and the next one may run)
		/// </summary>
		public virtual void Done() {
			// Resets the progress bar to 0 when the function finishes.
			RaiseProgress(0);
			OperationProgressBar.Instance.Cancelled -= OnCancelled;
		} // Done

		/// <summary>
		/// called when a function starts with a new track to check whether all is fine. If returns false, this function will fail.
		/// </summary>
		protected virtual bool TrackSetup(VideoTrack track) {
			return true;
		} // TrackSetup

		/// <summary>
		/// Executes the work for one track
		/// </summary>
		protected abstract void TrackRun(VideoTrack track);

		/// <summary>
		/// Tidy up after a track has been processed
		/// </summary>
		protected virtual void TrackDone(VideoTrack track) {
		} // TrackDone

		/// <summary>
		/// Handles the cancellation
		/// </summary>
		protected virtual void OnCancelled(object sender, EventArgs e) {
			// This sets only the function's own flag, not the manager's Cancelled flag.
			Cancelled = true;
		} // OnCancelled

		/// <summary>
		/// Returns wether function has been cancelled by user
		/// </summary>
		public bool Cancelled {
			get {
				return mCancelled;
			}
			set {
				mCancelled = value;
			}
		} // Cancelled

		/// <summary>
		/// Returns wether function has an error
		/// </summary>
		public bool Error {
			get {
				return mError;
			}
			set {
				mError = value;
			}
		} // Error

		/// <summary>
		/// returns the name of this function
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// This event gets fired when the progress bar should be updated (percent between 0-100)
		/// </summary>
		public event ProgressHandler Progress {
			add {
				// Locking on the instance serialises subscription changes on this function.
				lock (this) {
					mProgress = (ProgressHandler) Delegate.Combine(mProgress, value);
				}
			}
			remove {
				lock (this) {
					mProgress = (ProgressHandler) Delegate.Remove(mProgress, value);
				}
			}
		} // Progress

		/// <summary>
		/// Raises a progress event
		/// </summary>
		public void RaiseProgress(int progress) {
			// Progress is a percentage from 0 to 100; with no subscriber nothing happens.
			mProgress?.Invoke(this, progress);
		} // RaiseProgress

		/// <summary>
		/// This event gets fired if the event gets restarted (progress starts at 0 again)
		/// </summary>
		public event EventHandler NextProgressSegment {
			add {
				lock (this) {
					mNextProgressSegment = (EventHandler) Delegate.Combine(mNextProgressSegment, value);
				}
			}
			remove {
				lock (this) {
					mNextProgressSegment = (EventHandler) Delegate.Remove(mNextProgressSegment, value);
				}
			}
		} // NextProgressSegment

		/// <summary>
		/// Raises a new progressbar segment event
		/// </summary>
		public void RaiseNextProgressSegment() {
			mNextProgressSegment?.Invoke(this, null);
		} // RaiseNextProgressSegment

		/// <summary>
		/// Returns the number of segments that will be run
		/// </summary>
		public virtual int SegmentCount {
			get {
				// Zero means no segment count is announced by default.
				return 0;
			}
		} // SegmentCount

		/// <summary>
		/// Returns the set of tracks loaded in
		/// </summary>
		public VideoTrackList VideoTracks {
			get {
				return mVideoTracks;
			}
		} // VideoTracks

		/// <summary>
		/// Returns the working track this function is processing
		/// </summary>
		public VideoTrack VideoTrack {
			get {
				return _videoTrack;
			}
		} // VideoTrack

		/// <summary>
		/// Returns output directory
		/// </summary>
		public virtual string OutputDirectory {
			get {
				return _outputDirectory;
			}
			set {
				_outputDirectory = value;
			}
		} // OutputDirectory
	} // FunctionBase
} // namespace
