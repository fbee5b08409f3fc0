using System.IO;
using DVR.TS;

namespace DVR.Conversion {
	/// <summary>
	/// Writes the areas as M2TS: each packet behind a 4-byte arrival time stamp
	/// </summary>
	public class CutM2TS : CutBase {

		/// <summary>
		/// The last PCR seen, in 27 MHz ticks
		/// </summary>
		private long mLastPcr;

		/// <summary>
		/// Drops what the last track left
		/// </summary>
		public override void Clear() {
			base.Clear();
			mLastPcr = 0;
		} // Clear

		/// <summary>
		/// Writes the packet behind the last PCR seen as its arrival time stamp
		/// </summary>
		protected override void WritePacket(byte[] packet, BinaryWriter writer) {
			if (TSreader.HasAdaptationField(packet) && packet[4] >= 7 && (packet[5] & 0x10) != 0) {
				long pcrBase = (long) packet[6] << 25 | (long) packet[7] << 17 | (long) packet[8] << 9 | (long) packet[9] << 1 | (long) packet[10] >> 7;
				mLastPcr = pcrBase * 300 + ((packet[10] & 0x01) << 8 | packet[11]);
			}
			long arrival = mLastPcr & 0x3FFFFFFF;
			writer.Write(new byte[] { (byte) (arrival >> 24), (byte) (arrival >> 16), (byte) (arrival >> 8), (byte) arrival });
			base.WritePacket(packet, writer);
		} // WritePacket

		/// <summary>
		/// Returns the extension of the output file
		/// </summary>
		public override string FileExtension {
			get {
				return "_cut.m2ts";
			}
		} // FileExtension
	} // CutM2TS
} // namespace
