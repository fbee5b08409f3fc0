using System.IO;
using DVR.Projects;
using DVR.TS;

namespace DVR.Conversion {
	/// <summary>
	/// Demuxes the areas into the video (.m2p) and the audio (.m2a) elementary stream
	/// </summary>
	public class CutMpg23 : CutBase {
		private string mVideoFileName;
		private string mAudioFileName;
		private BinaryWriter mVideoWriter;
		private BinaryWriter mAudioWriter;

		/// <summary>
		/// Creates both files empty
		/// </summary>
		public CutMpg23(string basePath) {
			mVideoFileName = basePath + ".m2p";
			mAudioFileName = basePath + ".m2a";
			File.Create(mVideoFileName).Close();
			File.Create(mAudioFileName).Close();
		} // CutMpg23

		/// <summary>
		/// Appends the area's video and audio to their files
		/// </summary>
		public override void Cut(CutArea area, BinaryWriter writer) {
			mVideoWriter = new BinaryWriter(new FileStream(mVideoFileName, FileMode.Append));
			mAudioWriter = new BinaryWriter(new FileStream(mAudioFileName, FileMode.Append));
			try {
				base.Cut(area, writer);
			} finally {
				mVideoWriter.Close();
				mAudioWriter.Close();
			}
		} // Cut

		/// <summary>
		/// Writes the payload of a video or audio packet, less the PES header where a PES starts
		/// </summary>
		protected override void WritePacket(byte[] packet, BinaryWriter writer) {
			int pid = TSreader.GetPid(packet);
			BinaryWriter target = pid == _reader.VideoPid ? mVideoWriter : pid == _reader.AudioPid ? mAudioWriter : null;
			int offset = TSreader.PayloadOffset(packet);
			if (target == null || offset >= TSreader.PacketSize) return;
			if (TSreader.IsPayloadStart(packet)) offset += 9 + packet[offset + 8];
			if (offset < TSreader.PacketSize) target.Write(packet, offset, TSreader.PacketSize - offset);
		} // WritePacket

		/// <summary>
		/// Returns the extension of the video file
		/// </summary>
		public override string FileExtension {
			get {
				return ".m2p";
			}
		} // FileExtension
	} // CutMpg23
} // namespace
