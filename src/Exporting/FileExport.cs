using System.IO;
using DVR.Basics;
using DVR.Gui;
using DVR.Languages;
using DVR.Projects;
using DVR.Function;
using DVR.Conversion;
using DVR.TS;

namespace Exporting {
	/// <summary>
	/// Cuts an F1 stream
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	class FileExport : FunctionCutBase {

		/// <summary>
		/// Returns name of function
		/// </summary>
		public override string Name {
			get {
				return "cutF1ToTS";
			}
		} // Name

		/// <summary>
		/// Setup required in each track
		/// </summary>
		protected override bool TrackSetup(VideoTrack track) {
			if(!base.TrackSetup(track)) return false;

			return true;
		} // TrackSetup

		public override bool Setup(VideoTrackList tracks) {
			return base.Setup(tracks);
		} // Setup

		/// <summary>
		/// overrides the checker that the target filesystem is able to handle teh files
		/// This receiver can create bigger files so we need to check whether the target fs can handle this
		/// </summary>
		protected override bool CheckTargetFileSystem() {
			// check if it is FAT32 and if every file will be < 4GB
			long totalFrameSize = 0;

			// This track's output file holds its frames plus one frame per cut area, so the
			// estimate includes per-area overhead.
			foreach (CutArea aktCutArea in _videoTrack.CutAreaHandling.CutAreas) {
				totalFrameSize += aktCutArea.PlaybackLength.FrameCount;
			}
			totalFrameSize += _videoTrack.CutAreaHandling.CutAreas.Count;

			// Only FAT32 targets are refused, and only for them are the frames turned into bytes
			// with the recording's bytes per frame.
			if (Utils.CheckIfStillFat32(OutputDirectory) && totalFrameSize * _reader.BytesPerFrame > FunctionCutOriginal.MaxFat32FileSize) {
				MessageBox.Show(LanguageSupport.Instance.Cut_OutputfileGreaterThan4GB, LanguageSupport.Instance.Cut_ErrorCannotStart);
				return false;
			}
			return true;
		} // CheckTargetFileSystem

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
			// The cutter comes from the FCE1 receiver mapping, so this function follows any change
			// there.
			_cutBase = (ConversionProvider.GetConversion((int) ReceiverType.FCE1)); // Use special cutclass
		} // CreateCutter

		/// <summary>
		/// Create the writer for the track (maybe track-based)
		/// </summary>
		protected override void CreateWriter() {
			// One output file per track, named after the event title; an existing file is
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
			((CutF1)_cutBase).TrackCutInit(track);
			// The track-specific init must run before the base loop starts cutting; the cast fails
			// unless the cutter is a CutF1.
			base.TrackRun(track);
		} // TrackRun

		/// <summary>
		/// Tidy up after a track has been processed
		/// </summary>
		protected override void TrackDone(VideoTrack track) {
			// Base cleanup closes reader and writer before the cutter's own track cleanup runs.
			base.TrackDone(track);
			((CutF1)_cutBase).TrackCutDone();
		} // TrackDone
	} // FileExport
} // namespace
