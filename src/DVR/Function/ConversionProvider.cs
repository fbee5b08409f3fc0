using DVR.Basics;
using DVR.Conversion;
using DVR.Projects;
using DVR.TS;

namespace DVR.Function {
	/// <summary>
	/// Provides information about conversions known by the system
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class ConversionProvider {

		/// <summary>
		/// Returns the conversion of the receiver or null if none exists
		/// </summary>
		public static CutBase GetConversion(int ReceiverId) {
			// Unknown and FCE share one cutter, so a track with no detected receiver is still cut
			// with CutX3896P.
			switch (ReceiverId) {
				case (int) ReceiverType.Unknown:
				case (int) ReceiverType.FCE:
					return new CutX3896P();
				case (int) ReceiverType.FCE1:
					return new CutFCE1();
				case (int) ReceiverType.FCE2:
					return new CutFCE2();
				case (int) ReceiverType.DSR300:
					return new CutDSR300();
				// Callers that store the result as the cutter get null here and fail on first use,
				// so every receiver id handed in must be one of the listed cases.
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns true if there is any conversion available 
		/// </summary>
		public static bool IsAnyConversionAvailable() {
			// Each id is already answered Yes by GetConversionHandlingStatus, so this returns true
			// as long as that switch keeps those cases.
			return (
				IsConversionAvailable((int) ReceiverType.Unknown) ||
				IsConversionAvailable((int) ReceiverType.FCE) ||
				IsConversionAvailable((int) ReceiverType.FCE1) ||
				IsConversionAvailable((int) ReceiverType.FCE2) ||
				IsConversionAvailable((int) ReceiverType.DSR300)
			);
		}

		/// <summary>
		/// Returns true if a receiver selection is present in at least one loaded track
		/// </summary>
		public static bool IsAnyDeviceSelected() {
			// A SelectedIndex of -1 means no receiver is chosen for that track; an empty track
			// list returns false.
			foreach (VideoTrack track in VideoTrackList.Instance)
				if (track.ReceiverHandling.SelectedIndex > -1)
					return true;
			return false;
		}

		/// <summary>
		/// Returns true if conversion is available for specified receiver
		/// </summary>
		public static bool IsConversionAvailable(int receiverId) {
			return GetConversionHandlingStatus(receiverId) == HandlingStatus.Yes;
		}

		/// <summary>
		/// Returns status of receiver (unsupported|testing|supported)
		/// </summary>
		public static HandlingStatus GetConversionHandlingStatus(int receiverId) {
			// Keep this list in step with GetConversion: an id reported Yes here but missing there
			// yields a null cutter.
			switch (receiverId) {
				case (int) ReceiverType.Unknown:
				case (int) ReceiverType.FCE:
				case (int) ReceiverType.FCE1:
				case (int) ReceiverType.FCE2:
				case (int) ReceiverType.DSR300:
					return HandlingStatus.Yes;
				default:
					return HandlingStatus.No;
			}
		}

		/// <summary>
		/// Returns handling id of receiver
		/// </summary>
		public static HandlingId GetConversionHandlingId(int receiverId) {
			// Every supported receiver maps to Original; None marks an id with no conversion.
			switch (receiverId) {
				case (int) ReceiverType.Unknown:
				case (int) ReceiverType.FCE:
				case (int) ReceiverType.FCE1:
				case (int) ReceiverType.FCE2:
				case (int) ReceiverType.DSR300:
					return HandlingId.Original;
				default:
					return HandlingId.None;
			}
		}

		/// <summary>
		/// Returns the proposed file extension for the converted stuff
		/// </summary>
		public static string GetFileExtension(int receiverId) {
			// The "_error" suffix is returned instead of throwing, so an unsupported id still
			// produces a file name.
			switch (receiverId) {
				case (int) ReceiverType.Unknown:
				case (int) ReceiverType.FCE:
				case (int) ReceiverType.FCE1:
				case (int) ReceiverType.FCE2:
				case (int) ReceiverType.DSR300:
					return "_cut.ts";
				default:
					return "_error";
			}
		}

	} // ConversionProvider
} // namespace
