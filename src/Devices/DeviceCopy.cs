using System.IO;
using DVR.Basics;
using DVR.Languages;
using DVR.Projects;
using DVR.TS;
using DVR.Function;
using DVR.Conversion;

namespace Devices {
	/// <summary>
	/// Cuts an x3896p stream
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class DeviceCopy : FunctionCutBase {

		private DeviceHandling aktDeviceHandling;

		/// <summary>
		/// Returns name of function
		/// </summary>
		public override string Name {
			get {
				return "cutToTS";
			}
		} // Name

		protected override bool TrackSetup(VideoTrack track) {
			if (!base.TrackSetup(track)) return false;

			return true;
		} // TrackSetup

		public override bool Setup(VideoTrackList tracks) {
			return base.Setup(tracks);
		} // Setup

		/// <summary>
		/// Creates the cutter to use
		/// </summary>
		protected override void CreateCutter() {
			// The cutter is fixed to CutX3896P whatever receiver the track came from.
			_cutBase = new CutX3896P();
		} // CreateCutter

		/// <summary>
		/// Create the writer for the track (maybe track-based)
		/// </summary>
		protected override void CreateWriter() {
			// Any file with the same title and extension in the output directory is overwritten.
			_writer = new BinaryWriter(File.Create(OutputDirectory + Path.DirectorySeparatorChar + Utils.ConvertToValidFilenameChars(_videoTrack.CutAreaHandling.EventInfo.Title) + _cutBase.FileExtension));
		} // CreateWriter
		
		/// <summary>
		/// Creates the mediainfo
		/// </summary>
		protected override bool CreateMediaInfo(VideoTrack track) {
			if (base.CreateMediaInfo(track) == false) return false;
			// Same reader setup as the other cut functions; the base check must pass first.
			_reader = new TSreader(track.OriginalFileName, track.IsHD);
			return true;
		} // CreateMediaInfo

		/// <summary>
		/// Executes the work for one track
		/// </summary>
		protected override void TrackRun(VideoTrack track) {
			// Delegates fully to the base cut loop.
			base.TrackRun(track);
		} // TrackRun

		/// <summary>
		/// Tidy up after a track has been processed
		/// </summary>
		protected override void TrackDone(VideoTrack track) {
			// Closes the reader and writer through the base class.
			base.TrackDone(track);
		} // TrackDone
	} // DeviceCopy
} // namespace
