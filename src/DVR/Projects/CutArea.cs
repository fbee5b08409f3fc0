using DVR.Basics;

namespace DVR.Projects {
	/// <summary>
	/// An area to keep
	/// </summary>
	public class CutArea : BaseArea {
		private bool mRequestCancel;

		/// <summary>
		/// Creates the area of the frames from start up to end
		/// </summary>
		public CutArea(long start, long end) {
			LocationStart = start;
			LocationEnd = end;
		} // CutArea

		/// <summary>
		/// Returns the length of the area
		/// </summary>
		public Timestamp PlaybackLength {
			get {
				return new Timestamp(LocationEnd - LocationStart);
			}
		} // PlaybackLength

		/// <summary>
		/// Returns whether the cut of this area should stop
		/// </summary>
		public bool RequestCancel {
			get {
				return mRequestCancel;
			}
			set {
				mRequestCancel = value;
			}
		} // RequestCancel
	} // CutArea
} // namespace
