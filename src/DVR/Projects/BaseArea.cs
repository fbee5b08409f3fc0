namespace DVR.Projects {
	/// <summary>
	/// An area of frames, from LocationStart up to, not including, LocationEnd
	/// </summary>
	public class BaseArea {
		private long mLocationStart;
		private long mLocationEnd;

		/// <summary>
		/// Returns the first frame of the area
		/// </summary>
		public long LocationStart {
			get {
				return mLocationStart;
			}
			set {
				mLocationStart = value;
			}
		} // LocationStart

		/// <summary>
		/// Returns the frame after the area
		/// </summary>
		public long LocationEnd {
			get {
				return mLocationEnd;
			}
			set {
				mLocationEnd = value;
			}
		} // LocationEnd
	} // BaseArea
} // namespace
