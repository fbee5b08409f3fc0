using System.IO;
using DVR.Basics;
using DVR.Languages;
using DVR.Projects;
using DVR.TS;
using DVR.Function;
using DVR.Conversion;

namespace Devices {
	/// <summary>
	/// Cuts a DSR300 stream
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class DeviceStream : FunctionCutBase {
		private DeviceHandling aktDeviceHandling;

		public override string Name {
			get {
				return "cutDSR300toTS";
			}
		} // Name  

		/// <summary>
		/// Setup required in each track
		/// </summary>
		protected override bool TrackSetup(VideoTrack track) {
			return base.TrackSetup(track);
		} // TrackSetup

		public override bool Setup(VideoTrackList tracks) {
			return base.Setup(tracks);
		} // Setup

		/// <summary>
		/// Creates the cutter to use
		/// </summary>
		protected override void CreateCutter() {
			// Uses the DSR300 mapping, which returns CutDSR300.
			_cutBase = (ConversionProvider.GetConversion((int) ReceiverType.DSR300)); // Use special cutclass
		} // CreateCutter

		/// <summary>
		/// Create the writer for the track (maybe track-based)
		/// </summary>
		protected override void CreateWriter() {
			// One file per track named after the event title; an existing file is overwritten.
			_writer = new BinaryWriter(File.Create(OutputDirectory + Path.DirectorySeparatorChar + Utils.ConvertToValidFilenameChars(_videoTrack.CutAreaHandling.EventInfo.Title) + _cutBase.FileExtension));
		} // CreateWriter

		/// <summary>
		/// Creates the mediainfo
		/// </summary>
		protected override bool CreateMediaInfo(VideoTrack track) {
			if (base.CreateMediaInfo(track) == false) return false;
			// The reader is created after the base file check succeeds.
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
	} // DeviceStream
} // namespace
