using System.Collections.Generic;

namespace DVR.Projects {
	/// <summary>
	/// A list of tracks
	/// </summary>
	public class VideoTrackList : List<VideoTrack> {
		private static readonly VideoTrackList mInstance = new VideoTrackList();

		/// <summary>
		/// Returns the loaded tracks
		/// </summary>
		public static VideoTrackList Instance {
			get {
				return mInstance;
			}
		} // Instance
	} // VideoTrackList
} // namespace
