using DVR.Basics;
using DVR.Gui;
using DVR.TS;
using DVR.Projects;
using DVR.Languages;
using DVR.Function;

namespace Timelines {
	/// <summary>
	/// Function that passes the tracks through without cutting them
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class PassthroughFunction : FunctionBase {
		private bool mCancelled;

		/// <summary>
		/// Returns name of function
		/// </summary>
		public override string Name {
			get {
				return "LinkScanLive";
			}
		} // Name

		public override bool Setup(VideoTrackList tracks) {
			return base.Setup(tracks);
		} // Setup

		protected override bool TrackSetup(VideoTrack track) {
			// No per-track checks, so only a cancel stops Run early for this function.
			return true;
		} // TrackSetup

		protected override void TrackRun(VideoTrack track) {
			// Each track only raises the manager's OpenProgress, with this function as the sender;
			// no data is read or written.
			FunctionManager.RaiseOpenProgress(this);
		} // TrackRun

		/// <summary>
		/// Tidy up after a track has been processed
		/// </summary>
		protected override void TrackDone(VideoTrack track) {

		} // TrackDone

		/// <summary>
		/// Call when the function is done
		/// </summary>
		public override void Done() {
			// The base Done resets progress to 0.
			base.Done();
		} // Done
	} // PassthroughFunction
} // namespace
