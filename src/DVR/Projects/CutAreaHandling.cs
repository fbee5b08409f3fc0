using System.Collections.Generic;

namespace DVR.Projects {
	/// <summary>
	/// The cut areas of a track and its event information
	/// </summary>
	public class CutAreaHandling {
		private List<CutArea> mCutAreas = new List<CutArea>();
		private EventInfo mEventInfo = new EventInfo();

		/// <summary>
		/// Returns the areas to keep
		/// </summary>
		public List<CutArea> CutAreas {
			get {
				return mCutAreas;
			}
		} // CutAreas

		/// <summary>
		/// Returns the information on the recorded event
		/// </summary>
		public EventInfo EventInfo {
			get {
				return mEventInfo;
			}
		} // EventInfo
	} // CutAreaHandling
} // namespace
