using System.Collections.Generic;
using System.IO;
using DVR.Projects;
using DVR.TS;

namespace DVR.Conversion {
	/// <summary>
	/// Cuts the transport streams of the F1 receivers, renumbering the continuity counters so that no cut shows a jump
	/// </summary>
	public class CutF1 : CutBase {

		/// <summary>
		/// The last continuity counter written on each PID
		/// </summary>
		private Dictionary<int, int> mCounters = new Dictionary<int, int>();

		/// <summary>
		/// Starts the track's output: each PID's continuity counter starts anew
		/// </summary>
		public void TrackCutInit(VideoTrack track) {
			mCounters.Clear();
		} // TrackCutInit

		/// <summary>
		/// Forgets the continuity counters
		/// </summary>
		public void TrackCutDone() {
			mCounters.Clear();
		} // TrackCutDone

		/// <summary>
		/// Writes the packet with the continuity counter that follows the last one written on its PID
		/// </summary>
		protected override void WritePacket(byte[] packet, BinaryWriter writer) {
			int pid = TSreader.GetPid(packet);
			int counter;
			if (!mCounters.TryGetValue(pid, out counter)) {
				counter = 0;
			} else if (TSreader.HasPayload(packet)) {
				counter = (counter + 1) & 0x0F;
			}
			mCounters[pid] = counter;
			packet[3] = (byte) ((packet[3] & 0xF0) | counter);
			base.WritePacket(packet, writer);
		} // WritePacket
	} // CutF1
} // namespace
