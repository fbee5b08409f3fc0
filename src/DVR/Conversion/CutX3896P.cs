namespace DVR.Conversion {
	/// <summary>
	/// Cuts the transport streams of the FCE receiver, each area starting on a picture that a decoder can start from
	/// </summary>
	public class CutX3896P : CutBase {

		/// <summary>
		/// Returns true: the areas start on a sequence header or IDR
		/// </summary>
		public override bool CorrectFrameHeaders {
			get {
				return true;
			}
		} // CorrectFrameHeaders
	} // CutX3896P
} // namespace
