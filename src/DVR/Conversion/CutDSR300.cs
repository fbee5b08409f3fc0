namespace DVR.Conversion {
	/// <summary>
	/// Cuts the transport streams of the DSR300 receiver
	/// </summary>
	public class CutDSR300 : CutBase {
	} // CutDSR300
} // namespace
