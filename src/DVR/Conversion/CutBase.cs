using System;
using System.Collections.Generic;
using System.IO;
using DVR.Basics;
using DVR.Projects;
using DVR.TS;

namespace DVR.Conversion {
	/// <summary>
	/// Base class of the cutters: copies the packets of the cut areas
	/// </summary>
	public abstract class CutBase {

		/// <summary>
		/// Progress event handler type
		/// </summary>
		public delegate void ProgressHandler(object sender, int progress);

		private ProgressHandler mProgress;
		private HandlingId mHandlingId;
		private bool mCreateMovieIndex;

		/// <summary>
		/// The packet number of each video frame's start
		/// </summary>
		private List<long> mMovieIndex = new List<long>();

		/// <summary>
		/// Contains the reader of the track
		/// </summary>
		protected TSreader _reader;

		/// <summary>
		/// Contains the frame checker, or null for an exact cut
		/// </summary>
		protected IFrameChecker _frameChecker;

		/// <summary>
		/// Drops what the last track left
		/// </summary>
		public virtual void Clear() {
			mMovieIndex.Clear();
			_reader = null;
			_frameChecker = null;
		} // Clear

		/// <summary>
		/// Keeps the reader and the frame checker and builds the movie index when it is asked for
		/// </summary>
		public virtual void Init(TSreader reader, IFrameChecker frameChecker) {
			_reader = reader;
			_frameChecker = frameChecker;
			if (mCreateMovieIndex) mMovieIndex.AddRange(_reader.FrameStarts);
		} // Init

		/// <summary>
		/// Returns the packet number of the frame's start, the end of the file when there is no such frame
		/// </summary>
		private long FramePosition(long frame) {
			return frame < mMovieIndex.Count ? mMovieIndex[(int) frame] : _reader.PacketCount;
		} // FramePosition

		/// <summary>
		/// Writes the packets of the area, from the first that a decoder can start from when a frame checker is given
		/// </summary>
		public virtual void Cut(CutArea area, BinaryWriter writer) {
			long start = FramePosition(area.LocationStart);
			long end = FramePosition(area.LocationEnd);
			bool started = _frameChecker == null;
			int lastProgress = -1;
			_reader.Position = start;
			for (long number = start; number < end; number++) {
				if (area.RequestCancel) {
					area.RequestCancel = false;
					throw new ProcessCancelledException();
				}
				byte[] packet = _reader.ReadPacket();
				if (packet == null) break;
				if (!started) started = _frameChecker.IsFrameStart(packet);
				if (started) WritePacket(packet, writer);
				int progress = (int) ((number - start + 1) * 100 / (end - start));
				if (progress != lastProgress) {
					lastProgress = progress;
					mProgress?.Invoke(this, progress);
				}
			}
		} // Cut

		/// <summary>
		/// Writes one packet
		/// </summary>
		protected virtual void WritePacket(byte[] packet, BinaryWriter writer) {
			writer.Write(packet);
		} // WritePacket

		/// <summary>
		/// Returns whether the areas must start on a picture that a decoder can start from
		/// </summary>
		public virtual bool CorrectFrameHeaders {
			get {
				return false;
			}
		} // CorrectFrameHeaders

		/// <summary>
		/// Returns the extension of the output file
		/// </summary>
		public virtual string FileExtension {
			get {
				return "_cut.ts";
			}
		} // FileExtension

		/// <summary>
		/// Returns what the function makes of the recording
		/// </summary>
		public HandlingId HandlingId {
			get {
				return mHandlingId;
			}
			set {
				mHandlingId = value;
			}
		} // HandlingId

		/// <summary>
		/// Returns whether Init builds the movie index
		/// </summary>
		public bool CreateMovieIndex {
			get {
				return mCreateMovieIndex;
			}
			set {
				mCreateMovieIndex = value;
			}
		} // CreateMovieIndex

		/// <summary>
		/// This event gets fired when the progress of the area changes (percent between 0-100)
		/// </summary>
		public event ProgressHandler Progress {
			add {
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
	} // CutBase
} // namespace
