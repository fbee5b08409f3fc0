namespace DVR.TS {
	/// <summary>
	/// The codec of a recording's video
	/// </summary>
	public enum VideoCodec {
		Unknown,
		Mpg2,
		H264
	} // VideoCodec
} // namespace
