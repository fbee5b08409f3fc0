using System;
using System.Collections.Generic;
using System.IO;

namespace DVR.TS {
	/// <summary>
	/// Reads a recording's transport stream packet by packet
	/// </summary>
	public class TSreader {

		/// <summary>
		/// The size of a transport stream packet
		/// </summary>
		public const int PacketSize = 188;

		/// <summary>
		/// The stream types of the audio that is demuxed
		/// </summary>
		private static readonly int[] mAudioStreamTypes = { 0x03, 0x04, 0x0F, 0x11, 0x81 };

		private FileStream mStream;
		private bool mIsHD;
		private int mVideoPid = -1;
		private int mAudioPid = -1;
		private VideoCodec mVideoCodec = VideoCodec.Unknown;
		private long mBytesRead;
		private List<string> mErrors = new List<string>();

		/// <summary>
		/// The packet numbers of the video frame starts, once FrameStarts has read them
		/// </summary>
		private List<long> mFrameStarts;

		/// <summary>
		/// The last continuity counter of each PID
		/// </summary>
		private Dictionary<int, int> mCounters = new Dictionary<int, int>();

		/// <summary>
		/// Opens the recording and reads its program map
		/// </summary>
		public TSreader(string fileName, bool isHD) {
			mIsHD = isHD;
			mStream = File.OpenRead(fileName);
			ReadProgramMap();
			Position = 0;
			mErrors.Clear();
		} // TSreader

		/// <summary>
		/// Reads the PAT and the first program's PMT to learn the video and audio PIDs
		/// </summary>
		private void ReadProgramMap() {
			int pmtPid = -1;
			byte[] packet;
			while ((packet = ReadPacket()) != null) {
				int offset = PayloadOffset(packet);
				if (!IsPayloadStart(packet) || offset >= PacketSize) continue;
				offset += 1 + packet[offset]; // pointer field
				if (offset + 12 > PacketSize) continue;
				int end = Math.Min(offset + 3 + ((packet[offset + 1] & 0x0F) << 8 | packet[offset + 2]) - 4, PacketSize);
				if (GetPid(packet) == 0 && packet[offset] == 0x00) {
					for (int i = offset + 8; i + 4 <= end && pmtPid < 0; i += 4) {
						if ((packet[i] << 8 | packet[i + 1]) != 0) pmtPid = ReadPid(packet, i + 2);
					}
				} else if (GetPid(packet) == pmtPid && packet[offset] == 0x02) {
					int i = offset + 12 + ((packet[offset + 10] & 0x0F) << 8 | packet[offset + 11]);
					for (; i + 5 <= end; i += 5 + ((packet[i + 3] & 0x0F) << 8 | packet[i + 4])) {
						if (mVideoPid < 0 && (packet[i] == 0x01 || packet[i] == 0x02 || packet[i] == 0x1B)) {
							mVideoPid = ReadPid(packet, i + 1);
							mVideoCodec = packet[i] == 0x1B ? VideoCodec.H264 : VideoCodec.Mpg2;
						} else if (mAudioPid < 0 && Array.IndexOf(mAudioStreamTypes, (int) packet[i]) >= 0) {
							mAudioPid = ReadPid(packet, i + 1);
						}
					}
					return;
				}
			}
		} // ReadProgramMap

		/// <summary>
		/// Returns the next packet, or null at the end
		/// </summary>
		public byte[] ReadPacket() {
			long number = Position;
			byte[] packet = new byte[PacketSize];
			if (mStream.ReadAtLeast(packet, PacketSize, false) < PacketSize) return null;
			mBytesRead += PacketSize;
			CheckPacket(packet, number);
			return packet;
		} // ReadPacket

		/// <summary>
		/// Notes a lost sync, a transport error or a continuity counter that does not follow the one before it
		/// </summary>
		private void CheckPacket(byte[] packet, long number) {
			int pid = GetPid(packet);
			int counter = packet[3] & 0x0F;
			int last;
			if (packet[0] != 0x47) {
				AddError(number, pid, "sync byte lost");
			} else if ((packet[1] & 0x80) != 0) {
				AddError(number, pid, "transport error");
			} else if (HasPayload(packet) && pid != 0x1FFF) {
				if (mCounters.TryGetValue(pid, out last) && counter != ((last + 1) & 0x0F)) {
					AddError(number, pid, "continuity counter " + counter + " after " + last);
				}
				mCounters[pid] = counter;
			}
		} // CheckPacket

		/// <summary>
		/// Notes what is wrong with the packet, naming its number and PID
		/// </summary>
		private void AddError(long number, int pid, string what) {
			mErrors.Add("Packet " + number + ", PID 0x" + pid.ToString("X") + ": " + what);
		} // AddError

		/// <summary>
		/// Closes the recording
		/// </summary>
		public void Close() {
			mStream.Close();
		} // Close

		/// <summary>
		/// Returns the PID of the packet
		/// </summary>
		public static int GetPid(byte[] packet) {
			return ReadPid(packet, 1);
		} // GetPid

		/// <summary>
		/// Returns the 13-bit PID at the offset
		/// </summary>
		private static int ReadPid(byte[] data, int offset) {
			return (data[offset] & 0x1F) << 8 | data[offset + 1];
		} // ReadPid

		/// <summary>
		/// Returns whether the packet's payload_unit_start_indicator is set
		/// </summary>
		public static bool IsPayloadStart(byte[] packet) {
			return (packet[1] & 0x40) != 0;
		} // IsPayloadStart

		/// <summary>
		/// Returns whether the packet holds an adaptation field
		/// </summary>
		public static bool HasAdaptationField(byte[] packet) {
			return (packet[3] & 0x20) != 0;
		} // HasAdaptationField

		/// <summary>
		/// Returns whether the packet carries a payload
		/// </summary>
		public static bool HasPayload(byte[] packet) {
			return (packet[3] & 0x10) != 0;
		} // HasPayload

		/// <summary>
		/// Returns where the payload starts, PacketSize when there is none
		/// </summary>
		public static int PayloadOffset(byte[] packet) {
			if (!HasPayload(packet)) return PacketSize;
			return Math.Min(HasAdaptationField(packet) ? 5 + packet[4] : 4, PacketSize);
		} // PayloadOffset

		/// <summary>
		/// Returns whether the packet starts a payload of the PID holding a start code (00 00 01) whose next byte fits
		/// </summary>
		public static bool HoldsStartCode(byte[] packet, int pid, Predicate<byte> fits) {
			if (GetPid(packet) != pid || !IsPayloadStart(packet)) return false;
			for (int i = PayloadOffset(packet); i + 3 < PacketSize; i++) {
				if (packet[i] == 0 && packet[i + 1] == 0 && packet[i + 2] == 1 && fits(packet[i + 3])) return true;
			}
			return false;
		} // HoldsStartCode

		/// <summary>
		/// Returns the PID of the video
		/// </summary>
		public int VideoPid {
			get {
				return mVideoPid;
			}
		} // VideoPid

		/// <summary>
		/// Returns the PID of the audio
		/// </summary>
		public int AudioPid {
			get {
				return mAudioPid;
			}
		} // AudioPid

		/// <summary>
		/// Returns the codec of the video
		/// </summary>
		public VideoCodec VideoCodec {
			get {
				return mVideoCodec;
			}
		} // VideoCodec

		/// <summary>
		/// Returns whether the recording is HD
		/// </summary>
		public bool IsHD {
			get {
				return mIsHD;
			}
		} // IsHD

		/// <summary>
		/// Returns the number of the next packet; setting it starts the continuity check anew
		/// </summary>
		public long Position {
			get {
				return mStream.Position / PacketSize;
			}
			set {
				mStream.Position = value * PacketSize;
				mCounters.Clear();
			}
		} // Position

		/// <summary>
		/// Returns the number of packets in the recording
		/// </summary>
		public long PacketCount {
			get {
				return mStream.Length / PacketSize;
			}
		} // PacketCount

		/// <summary>
		/// Returns the packet numbers of the video frame starts; the first call reads the recording to its end
		/// </summary>
		public List<long> FrameStarts {
			get {
				if (mFrameStarts == null) {
					mFrameStarts = new List<long>();
					byte[] packet;
					Position = 0;
					for (long number = 0; (packet = ReadPacket()) != null; number++) {
						if (GetPid(packet) == mVideoPid && IsPayloadStart(packet)) mFrameStarts.Add(number);
					}
				}
				return mFrameStarts;
			}
		} // FrameStarts

		/// <summary>
		/// Returns the recording's average bytes per video frame, 0 when it has no video
		/// </summary>
		public long BytesPerFrame {
			get {
				return FrameStarts.Count == 0 ? 0 : mStream.Length / FrameStarts.Count;
			}
		} // BytesPerFrame

		/// <summary>
		/// Returns all bytes read so far
		/// </summary>
		public long BytesRead {
			get {
				return mBytesRead;
			}
		} // BytesRead

		/// <summary>
		/// Returns the errors found in the packets read so far
		/// </summary>
		public List<string> Errors {
			get {
				return mErrors;
			}
		} // Errors
	} // TSreader
} // namespace
