namespace DVR.Basics {
	/// <summary>
	/// A position or length in frames
	/// </summary>
	public class Timestamp {
		private long mFrameCount;

		/// <summary>
		/// Creates the timestamp of frameCount frames
		/// </summary>
		public Timestamp(long frameCount) {
			mFrameCount = frameCount;
		} // Timestamp

		/// <summary>
		/// Returns the number of frames
		/// </summary>
		public long FrameCount {
			get {
				return mFrameCount;
			}
		} // FrameCount
	} // Timestamp
} // namespace
