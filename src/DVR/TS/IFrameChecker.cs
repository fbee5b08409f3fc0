namespace DVR.TS {
	/// <summary>
	/// Tells where a decoder can start
	/// </summary>
	public interface IFrameChecker {
		/// <summary>
		/// Returns whether the packet begins a picture that a decoder can start from
		/// </summary>
		bool IsFrameStart(byte[] packet);
	} // IFrameChecker
} // namespace
