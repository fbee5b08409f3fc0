namespace DVR.Conversion {
	/// <summary>
	/// Cuts the transport streams of the FCE2 receiver
	/// </summary>
	public class CutFCE2 : CutBase {
	} // CutFCE2
} // namespace
