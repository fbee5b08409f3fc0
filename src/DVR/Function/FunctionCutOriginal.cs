using System.IO;
using DVR.Basics;
using DVR.Conversion;
using DVR.Editor;
using DVR.Gui;
using DVR.Languages;
using DVR.Projects;
using DVR.TS;

namespace DVR.Function {
	/// <summary>
	/// Cuts standard TS with FCE
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class FunctionCutOriginal : FunctionCutBase 
	{
		/// <summary>
		/// The value is 2^32 - 1, the largest file size FAT32 allows.
		/// </summary>
		internal const long MaxFat32FileSize = 4294967295;

		private HandlingId aktHandlingId;
		private int aktReceiverId;

		/// <summary>
		/// Returns name of function
		/// </summary>
		public override string Name {
			get {
				return "cut";
			}
		} // Name

		/// <summary>
		/// Do setup in all cases
		/// </summary>
		public override bool Setup(VideoTrackList tracks) {
			return base.Setup(tracks);
		} // Setup

		/// <summary>
		/// Check if the target filesystem is capable to handle all needed data
		/// </summary>
		protected override bool CheckTargetFileSystem() {
			// check if it is FAT32 and if every file will be < 4GB
			long totalFrameSize = 0;
			// The size check is skipped when no handling has been chosen.
			if (aktHandlingId != HandlingId.None) {
				// Each track has its own output file, so only this track's areas are counted.
				foreach (CutArea aktCutArea in _videoTrack.CutAreaHandling.CutAreas) {
					totalFrameSize += aktCutArea.PlaybackLength.FrameCount;
				}

				// The limit only matters when the output directory is on FAT32; only then are the
				// frames turned into bytes with the recording's bytes per frame.
				if (Utils.CheckIfStillFat32(OutputDirectory) && totalFrameSize * _reader.BytesPerFrame > MaxFat32FileSize) {
					MessageBox.Show(LanguageSupport.Instance.Function_StartingErrorFatFileTooLarge, LanguageSupport.Instance.General_ThisFileCannotBeOpened);
					return false;
				}
			}
			return true;
		} // CheckTargetFileSystem

		/// <summary>
		/// Creates the mediainfo
		/// </summary>
		protected override bool CreateMediaInfo(VideoTrack track) {
			if (base.CreateMediaInfo(track) == false) return false;
			// The reader is opened only after the base check has confirmed the file can be read.
			_reader = new TSreader(track.OriginalFileName, track.IsHD);
			return true;
		} // CreateMediaInfo

		/// <summary>
		/// Create the cutter for the track (maybe track-based)
		/// </summary>
		protected override void CreateCutter() {
			switch (aktHandlingId) {
				case HandlingId.ToTS:
					// ToTS and CutDevice pick the cutter by receiver id, which defaults to 0
					// unless ReceiverId is set.
					_cutBase = (ConversionProvider.GetConversion(aktReceiverId)); // Use special cutclass
					break;
				case HandlingId.ToM2TS:
					_cutBase = (new CutM2TS()); // Use special cutclass
					break;
				case HandlingId.CutDevice:
					_cutBase = (ConversionProvider.GetConversion(aktReceiverId)); // Use preferred device
					break;
				case HandlingId.Demux:
					_cutBase = (new CutMpg23(OutputDirectory + Path.DirectorySeparatorChar + Utils.ConvertToValidFilenameChars(_videoTrack.CutAreaHandling.EventInfo.Title))); // Always use m2p and m2a
					break;
				// For any other handling no cutter is created and _cutBase keeps its previous
				// value.
				default:
					return;
			}
			// The cutter is told the handling so it can choose its output style.
			_cutBase.HandlingId = aktHandlingId;
		} // CreateCutter

		/// <summary>
		/// Whether this conversion has output directory
		/// </summary>
		protected override bool GetOutputDirectory() {
			// Resolves the output directory from the track's location and settings, writing the
			// result back into _outputDirectory.
			return Utils.DetermineOutputDirectory(_videoTrack.FileName, AppSettings.Instance.InOpenDir, _outputDirectory, out _outputDirectory);
		} // GetOutputDirectory

		/// <summary>
		/// Creates the frame checker or does nothing (default)
		/// </summary>
		protected override void CreateFrameChecker() {
			_frameChecker = null;
			// A frame checker is created only if the cutter asks for corrected frame headers;
			// codecs other than Mpg2 and H264 get none.
			if (_cutBase != null && _cutBase.CorrectFrameHeaders == true) {
				switch (_videoTrack.VideoCodec) {
					case VideoCodec.Mpg2: { _frameChecker = new MPGFrameChecker(_reader); break; }
					case VideoCodec.H264: { _frameChecker = new H264FrameChecker(_reader); break; }
					default: break;
				}
			}
		} // CreateFrameChecker

		/// <summary>
		/// Create the writer for the track (maybe track-based)
		/// </summary>
		protected override void CreateWriter() {
			// Demux writes its own separate video and audio files, so no single output file is
			// opened.
			if (aktHandlingId == HandlingId.Demux) {
				return; // Already done in CreateCutter
			}

			// The file name is the event title made file-safe plus the cutter's extension; an
			// existing file of that name is overwritten.
			_writer = new BinaryWriter(File.Create(OutputDirectory + Path.DirectorySeparatorChar + Utils.ConvertToValidFilenameChars(_videoTrack.CutAreaHandling.EventInfo.Title) + _cutBase.FileExtension));
		} // CreateWriter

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

		/// <summary>
		/// Returns the HandlingId
		/// </summary>
		public HandlingId HandlingId {
			get {
				return aktHandlingId;
			} set {
				aktHandlingId = value;
			}
		} // HandlingId


		/// <summary>
		/// Returns the ReceiverId
		/// </summary>
		public int ReceiverId {
			get {
				return aktReceiverId;
			} set {
				aktReceiverId = value;
			}
		} // ReceiverId
	} // FunctionCutOriginal
} // namespace
