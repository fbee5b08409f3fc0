using DVR.Basics;
using DVR.Conversion;
using DVR.Projects;
using DVR.TS;

namespace DVR.Function {
	/// <summary>
	/// Provides information about imports known by the system
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class ImportProvider : ConversionProvider {

		/// <summary>
		/// Returns the import based on the handling id or null if none exists
		/// </summary>
		public static ImportBase GetImport(HandlingId handlingId) {
			// No import is registered, so every handling id yields null and callers must expect
			// it.
			return null;
		}

		/// <summary>
		/// Analyzes the track and returns the appropriate handling for it
		/// </summary>
		public static ImportBase DetectImport(VideoTrack track) {
			// Detection always returns null here; callers must treat every track as having no
			// import.
			return null;
		}

	} // ImportProvider
} // namespace
