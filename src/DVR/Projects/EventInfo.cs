namespace DVR.Projects {
	/// <summary>
	/// Information on the recorded event
	/// </summary>
	public class EventInfo {
		private string mTitle;

		/// <summary>
		/// Returns the title, after which the outputs are named
		/// </summary>
		public string Title {
			get {
				return mTitle;
			}
			set {
				mTitle = value;
			}
		} // Title
	} // EventInfo
} // namespace
