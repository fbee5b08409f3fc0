namespace DVR.Projects {
	/// <summary>
	/// The receiver chosen for a track
	/// </summary>
	public class ReceiverHandling {
		private int mSelectedIndex = -1;

		/// <summary>
		/// Returns the chosen receiver, -1 when none is chosen
		/// </summary>
		public int SelectedIndex {
			get {
				return mSelectedIndex;
			}
			set {
				mSelectedIndex = value;
			}
		} // SelectedIndex
	} // ReceiverHandling
} // namespace
