namespace DVR.TS {
	/// <summary>
	/// Finds the H.264 sequence parameter sets and IDR pictures
	/// </summary>
	public class H264FrameChecker : IFrameChecker {
		private TSreader mReader;

		/// <summary>
		/// Creates the checker for the reader's video
		/// </summary>
		public H264FrameChecker(TSreader reader) {
			mReader = reader;
		} // H264FrameChecker

		/// <summary>
		/// Returns whether the packet starts a picture with an SPS (NAL unit type 7) or IDR (type 5)
		/// </summary>
		public bool IsFrameStart(byte[] packet) {
			return TSreader.HoldsStartCode(packet, mReader.VideoPid, code => (code & 0x1F) == 7 || (code & 0x1F) == 5);
		} // IsFrameStart
	} // H264FrameChecker
} // namespace
