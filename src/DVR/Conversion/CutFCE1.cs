namespace DVR.Conversion {
	/// <summary>
	/// Cuts the transport streams of the FCE1 receiver
	/// </summary>
	public class CutFCE1 : CutF1 {
	} // CutFCE1
} // namespace
