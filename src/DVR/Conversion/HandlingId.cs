namespace DVR.Conversion {
	/// <summary>
	/// What a cut function makes of the recordings
	/// </summary>
	public enum HandlingId {
		None,
		Original,
		ToTS,
		ToM2TS,
		CutDevice,
		Demux
	} // HandlingId
} // namespace
