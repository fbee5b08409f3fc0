namespace DVR.Conversion {
	/// <summary>
	/// Whether a receiver's conversion is supported
	/// </summary>
	public enum HandlingStatus {
		No,
		Testing,
		Yes
	} // HandlingStatus
} // namespace
