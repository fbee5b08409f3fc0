namespace DVR.TS {
	/// <summary>
	/// Finds the MPEG-2 sequence headers
	/// </summary>
	public class MPGFrameChecker : IFrameChecker {
		private TSreader mReader;

		/// <summary>
		/// Creates the checker for the reader's video
		/// </summary>
		public MPGFrameChecker(TSreader reader) {
			mReader = reader;
		} // MPGFrameChecker

		/// <summary>
		/// Returns whether the packet starts a picture with a sequence header (00 00 01 B3)
		/// </summary>
		public bool IsFrameStart(byte[] packet) {
			return TSreader.HoldsStartCode(packet, mReader.VideoPid, code => code == 0xB3);
		} // IsFrameStart
	} // MPGFrameChecker
} // namespace
