using System.Collections.Generic;
using System.IO;
using DVR.Basics;
using DVR.TS;

namespace DVR.Projects {
	/// <summary>
	/// A loaded recording with its cut areas
	/// </summary>
	public class VideoTrack {
		private string mFileName;
		private List<string> mSegmentInformation = new List<string>();
		private VideoCodec mVideoCodec;
		private CutAreaHandling mCutAreaHandling = new CutAreaHandling();
		private ReceiverHandling mReceiverHandling = new ReceiverHandling();

		/// <summary>
		/// Loads the recording; a missing or empty file makes a track without segments
		/// </summary>
		public VideoTrack(string fileName) {
			mFileName = fileName;
			mCutAreaHandling.EventInfo.Title = Path.GetFileNameWithoutExtension(fileName);
			FileInfo info = new FileInfo(fileName);
			if (info.Exists && info.Length >= TSreader.PacketSize) {
				mSegmentInformation.Add(fileName);
				TSreader reader = new TSreader(fileName, false);
				mVideoCodec = reader.VideoCodec;
				reader.Close();
			}
		} // VideoTrack

		/// <summary>
		/// Returns the path of the recording
		/// </summary>
		public string FileName {
			get {
				return mFileName;
			}
		} // FileName

		/// <summary>
		/// Returns the path of the recording as it was given
		/// </summary>
		public string OriginalFileName {
			get {
				return mFileName;
			}
		} // OriginalFileName

		/// <summary>
		/// Returns the file name part of the recording's path
		/// </summary>
		public string VisibleFileName {
			get {
				return Utils.GetFilename(mFileName);
			}
		} // VisibleFileName

		/// <summary>
		/// Returns the segment files of the recording
		/// </summary>
		public List<string> SegmentInformation {
			get {
				return mSegmentInformation;
			}
		} // SegmentInformation

		/// <summary>
		/// Returns the codec of the recording's video
		/// </summary>
		public VideoCodec VideoCodec {
			get {
				return mVideoCodec;
			}
		} // VideoCodec

		/// <summary>
		/// Returns whether the video is HD (H.264)
		/// </summary>
		public bool IsHD {
			get {
				return mVideoCodec == VideoCodec.H264;
			}
		} // IsHD

		/// <summary>
		/// Returns the cut areas and the event information
		/// </summary>
		public CutAreaHandling CutAreaHandling {
			get {
				return mCutAreaHandling;
			}
		} // CutAreaHandling

		/// <summary>
		/// Returns the receiver selection
		/// </summary>
		public ReceiverHandling ReceiverHandling {
			get {
				return mReceiverHandling;
			}
		} // ReceiverHandling
	} // VideoTrack
} // namespace
