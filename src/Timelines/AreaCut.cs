using DVR.Basics;
using DVR.Projects;
using DVR.Languages;
using DVR.Function;
using System.IO;
using DVR.Conversion;
using DVR.TS;

namespace Timelines {
	/// <summary>
	/// Cuts an m2ts stream
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class AreaCut : FunctionCutBase {

		private BaseArea aktBaseArea;
		private CutArea aktCutArea;
		private CutArea nextCutArea;
		private Timestamp aktTimestamp;
		private string aktTitle;

		/// <summary>
		/// Returns name of function
		/// </summary>
		public override string Name {
			get {
				return "ts to m2ts";
			}
		} // Name

		/// <summary>
		/// Return if the conversion has an output directory
		/// </summary>
		protected override bool GetOutputDirectory() {
			return Utils.DetermineOutputDirectory(_videoTrack.FileName, AppSettings.Instance.InOpenDir, _outputDirectory, out _outputDirectory);
		} // GetOutputDirectory

		/// <summary>
		/// Creates the cutter to use
		/// </summary>
		protected override void CreateCutter() {
			// Every track is cut with CutM2TS regardless of receiver.
			_cutBase = (new CutM2TS()); // Use special cutclass
		} // CreateCutter

		protected override void CreateWriter() {
			// The output name uses the event title and CutM2TS's extension; an existing file is
			// overwritten.
			_writer = new BinaryWriter(File.Create(OutputDirectory + Path.DirectorySeparatorChar + Utils.ConvertToValidFilenameChars(_videoTrack.CutAreaHandling.EventInfo.Title) + _cutBase.FileExtension));
		} // CreateWriter

		/// <summary>
		/// Creates the mediainfo
		/// </summary>
		protected override bool CreateMediaInfo(VideoTrack track) {
			if (base.CreateMediaInfo(track) == false) return false;
			_reader = new TSreader(track.OriginalFileName, track.IsHD);
			return true;
		} // CreateMediaInfo

		/// <summary>
		/// Executes the work for one track
		/// </summary>
		protected override void TrackRun(VideoTrack track) {
			base.TrackRun(track);
		} // TrackRun

		/// <summary>
		/// Tidy up after a track has been processed
		/// </summary>
		protected override void TrackDone(VideoTrack track) {
			base.TrackDone(track);
		} // TrackDone
	} // AreaCut
} // namespace
