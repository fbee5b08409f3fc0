namespace DVR.Projects {
	/// <summary>
	/// The receivers whose recordings can be cut
	/// </summary>
	public enum ReceiverType {
		Unknown = 0,
		FCE,
		FCE1,
		FCE2,
		DSR300
	} // ReceiverType
} // namespace
