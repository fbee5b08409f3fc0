using System.IO;
using DVR.Basics;
using DVR.Gui;
using DVR.Languages;
using DVR.Projects;
using DVR.TS;
using DVR.Function;
using DVR.Conversion;

namespace Exporting {
	/// <summary>
	/// Cuts an F2 stream
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class DeviceExport : FunctionCutBase {

		private DeviceHandling aktDeviceHandling;

		/// <summary>
		/// Returns name of function
		/// </summary>
		public override string Name {
			get {
				return "cutF2ToTS";
			}
		} // Name

		/// <summary>
		/// Setup required in each track
		/// </summary>
		protected override bool TrackSetup(VideoTrack track) {
			return base.TrackSetup(track);
		} // TrackSetup

		/// <summary>
		/// Setup of the function
		/// </summary>
		public override bool Setup(VideoTrackList tracks) {
			return base.Setup(tracks);
		} // Setup

		/// <summary>
		/// Creates the cutter to use
		/// </summary>
		protected override void CreateCutter() {
			// The cutter comes from the FCE2 mapping in ConversionProvider.
			_cutBase = (ConversionProvider.GetConversion((int) ReceiverType.FCE2)); // Use device
		} // CreateCutter

		/// <summary>
		/// Create the writer for the track (maybe track-based)
		/// </summary>
		protected override void CreateWriter() {
			// An existing file with the same title and extension is overwritten.
			_writer = new BinaryWriter(File.Create(OutputDirectory + Path.DirectorySeparatorChar + Utils.ConvertToValidFilenameChars(_videoTrack.CutAreaHandling.EventInfo.Title) + _cutBase.FileExtension));
		} // CreateWriter

		/// <summary>
		/// Creates the mediainfo
		/// </summary>
		protected override bool CreateMediaInfo(VideoTrack track) {
			if (base.CreateMediaInfo(track) == false) return false;
			// The reader is opened only after the base file check succeeds.
			_reader = new TSreader(track.OriginalFileName, track.IsHD);
			return true;
		} // CreateMediaInfo

		/// <summary>
		/// Executes the work for one track
		/// </summary>
		protected override void TrackRun(VideoTrack track) {
			// Delegates to the base cut loop.
			base.TrackRun(track);
		} // TrackRun

		/// <summary>
		/// Tidy up after a track has been processed
		/// </summary>
		protected override void TrackDone(VideoTrack track) {
			// Closes the reader and writer via the base class.
			base.TrackDone(track);
		} // TrackDone
	} // DeviceExport
} // namespace
