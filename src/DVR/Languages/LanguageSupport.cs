namespace DVR.Languages {
	/// <summary>
	/// The texts of the program, in English
	/// </summary>
	public class LanguageSupport {
		private static readonly LanguageSupport mInstance = new LanguageSupport();

		/// <summary>
		/// Returns the texts
		/// </summary>
		public static LanguageSupport Instance {
			get {
				return mInstance;
			}
		} // Instance

		/// <summary>
		/// Returns the message for a recording without segments
		/// </summary>
		public string Tab5_NoSegmentsinrecording {
			get {
				return "The recording holds no segments.";
			}
		} // Tab5_NoSegmentsinrecording

		/// <summary>
		/// Returns the message for a file that can't be loaded; {0} is the file name
		/// </summary>
		public string Tab5_CouldNotLoadFile {
			get {
				return "Could not load the file {0}.";
			}
		} // Tab5_CouldNotLoadFile

		/// <summary>
		/// Returns the caption for a file that can't be opened
		/// </summary>
		public string General_ThisFileCannotBeOpened {
			get {
				return "This file cannot be opened";
			}
		} // General_ThisFileCannotBeOpened

		/// <summary>
		/// Returns the message for an output too large for a FAT file system
		/// </summary>
		public string Function_StartingErrorFatFileTooLarge {
			get {
				return "The output would be larger than a FAT file system can hold.";
			}
		} // Function_StartingErrorFatFileTooLarge

		/// <summary>
		/// Returns the message for an output file of 4 GB or more
		/// </summary>
		public string Cut_OutputfileGreaterThan4GB {
			get {
				return "The output file would be greater than 4 GB.";
			}
		} // Cut_OutputfileGreaterThan4GB

		/// <summary>
		/// Returns the caption for a cut that can't start
		/// </summary>
		public string Cut_ErrorCannotStart {
			get {
				return "The cut cannot start";
			}
		} // Cut_ErrorCannotStart

		/// <summary>
		/// Returns the caption of the error scan
		/// </summary>
		public string Scan_ErrorsCaption {
			get {
				return "Errors in the recordings";
			}
		} // Scan_ErrorsCaption

		/// <summary>
		/// Returns the text for a recording without errors
		/// </summary>
		public string Scan_NoErrors {
			get {
				return "No errors found.";
			}
		} // Scan_NoErrors
	} // LanguageSupport
} // namespace
