using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using DVR.Conversion;
using DVR.Function;
using DVR.Projects;
using DVR.TS;
using Xunit;

namespace DVR.Tests {
	/// <summary>
	/// The cut functions, their cutters and frame checkers
	/// </summary>
	public class CutTests {

		/// <summary>
		/// Returns the loaded list of one recording with its areas
		/// </summary>
		private static VideoTrackList Load(string fileName, params CutArea[] areas) {
			VideoTrackList tracks = VideoTrackList.Instance;
			tracks.Clear();
			tracks.Add(new VideoTrack(fileName));
			tracks[0].CutAreaHandling.CutAreas.AddRange(areas);
			return tracks;
		} // Load

		/// <summary>
		/// m2ts: 192-byte packets whose arrival time stamps never fall
		/// </summary>
		[Fact]
		public void M2tsWritesRisingArrivalTimeStamps() {
			string sd = Recordings.Copy();
			FunctionManager.ConvertToM2TS(Load(sd, new CutArea(0, 10), new CutArea(20, 30)));
			byte[] output = File.ReadAllBytes(Path.ChangeExtension(sd, null) + "_cut.m2ts");
			Assert.True(output.Length > 0 && output.Length % 192 == 0);
			long last = 0;
			for (int i = 0; i < output.Length; i += 192) {
				long arrival = (output[i] & 0x3F) << 24 | output[i + 1] << 16 | output[i + 2] << 8 | output[i + 3];
				Assert.True(output[i + 4] == 0x47 && arrival >= last);
				last = arrival;
			}
			Assert.True(last > 0);
			Recordings.ReadWithFfmpeg(Path.ChangeExtension(sd, null) + "_cut.m2ts");
		} // M2tsWritesRisingArrivalTimeStamps

		/// <summary>
		/// device: a transport stream that ffmpeg reads without an error
		/// </summary>
		[Fact]
		public void DeviceWritesACleanTransportStream() {
			string hd = Recordings.Copy(true);
			FunctionManager.CutDevice(Load(hd, new CutArea(0, 10), new CutArea(20, 30)));
			Assert.Equal("", Recordings.ReadWithFfmpeg(Path.ChangeExtension(hd, null) + "_cut.ts"));
		} // DeviceWritesACleanTransportStream

		/// <summary>
		/// demux: the video elementary stream from its sequence header, and the audio from a sync word
		/// </summary>
		[Fact]
		public void DemuxWritesVideoAndAudio() {
			string sd = Recordings.Copy();
			FunctionManager.Demux(Load(sd, new CutArea(0, 10), new CutArea(20, 30)));
			byte[] video = File.ReadAllBytes(Path.ChangeExtension(sd, ".m2p"));
			byte[] audio = File.ReadAllBytes(Path.ChangeExtension(sd, ".m2a"));
			Assert.Equal(new byte[] { 0, 0, 1, 0xB3 }, video[..4]);
			Assert.True(audio[0] == 0xFF && (audio[1] & 0xE0) == 0xE0);
			Recordings.ReadWithFfmpeg(Path.ChangeExtension(sd, ".m2p"));
			Recordings.ReadWithFfmpeg(Path.ChangeExtension(sd, ".m2a"));
		} // DemuxWritesVideoAndAudio

		/// <summary>
		/// Each function started by its name writes its output, which ffmpeg reads to its end
		/// </summary>
		[Theory]
		[InlineData("cutToTS", "_cut.ts")]
		[InlineData("cutDSR300toTS", "_cut.ts")]
		[InlineData("cutF2ToTS", "_cut.ts")]
		[InlineData("cutF1ToTS", "_cut.ts")]
		[InlineData("ts to m2ts", "_cut.m2ts")]
		public void FunctionsByNameWriteTheirOutput(string name, string extension) {
			string sd = Recordings.Copy();
			Assert.Equal(0, Program.Main([name, sd, "0-10", "20-30"]));
			Assert.Equal(20, Recordings.VideoFrames(Path.ChangeExtension(sd, null) + extension));
			Recordings.ReadWithFfmpeg(Path.ChangeExtension(sd, null) + extension);
		} // FunctionsByNameWriteTheirOutput

		/// <summary>
		/// An area starts at the next sequence header (SD) or IDR (HD) when the cutter corrects the frame headers
		/// </summary>
		[Fact]
		public void FrameCheckersMoveTheStartToTheNextDecoderStart() {
			foreach (bool hd in new[] { false, true }) {
				string recording = Recordings.Copy(hd);
				FunctionManager.ConvertToTS(Load(recording, new CutArea(5, 30)));
				Assert.Equal(18, Recordings.VideoFrames(Path.ChangeExtension(recording, null) + "_cut.ts"));
			}
		} // FrameCheckersMoveTheStartToTheNextDecoderStart

		/// <summary>
		/// F1 renumbers the continuity counters, so its output has no jump where F2's has them
		/// </summary>
		[Fact]
		public void F1ContinuityCountersRunOnAcrossACut() {
			foreach (string name in new[] { "cutF1ToTS", "cutF2ToTS" }) {
				string sd = Recordings.Copy();
				Program.Main([name, sd, "0-10", "20-30"]);
				TSreader reader = new TSreader(Path.ChangeExtension(sd, null) + "_cut.ts", false);
				while (reader.ReadPacket() != null) { }
				reader.Close();
				Assert.Equal(name == "cutF1ToTS", reader.Errors.Count == 0);
			}
		} // F1ContinuityCountersRunOnAcrossACut

		/// <summary>
		/// Each receiver has its cutter and is supported; an unknown id has neither
		/// </summary>
		[Fact]
		public void ConversionProviderAnswersForEachReceiver() {
			Assert.IsType<CutX3896P>(ConversionProvider.GetConversion((int) ReceiverType.Unknown));
			Assert.IsType<CutX3896P>(ConversionProvider.GetConversion((int) ReceiverType.FCE));
			Assert.IsType<CutFCE1>(ConversionProvider.GetConversion((int) ReceiverType.FCE1));
			Assert.IsType<CutFCE2>(ConversionProvider.GetConversion((int) ReceiverType.FCE2));
			Assert.IsType<CutDSR300>(ConversionProvider.GetConversion((int) ReceiverType.DSR300));
			foreach (int receiverId in new[] { 0, 1, 2, 3, 4 }) {
				Assert.True(ConversionProvider.IsConversionAvailable(receiverId));
				Assert.Equal(HandlingId.Original, ConversionProvider.GetConversionHandlingId(receiverId));
				Assert.Equal("_cut.ts", ConversionProvider.GetFileExtension(receiverId));
			}
			Assert.Null(ConversionProvider.GetConversion(99));
			Assert.Equal(HandlingStatus.No, ConversionProvider.GetConversionHandlingStatus(99));
			Assert.Equal(HandlingId.None, ConversionProvider.GetConversionHandlingId(99));
			Assert.Equal("_error", ConversionProvider.GetFileExtension(99));
			Assert.True(ConversionProvider.IsAnyConversionAvailable());
			VideoTrackList tracks = Load(Recordings.Copy());
			Assert.False(ConversionProvider.IsAnyDeviceSelected());
			tracks[0].ReceiverHandling.SelectedIndex = 0;
			Assert.True(ConversionProvider.IsAnyDeviceSelected());
		} // ConversionProviderAnswersForEachReceiver

		/// <summary>
		/// The speed shown is of the bytes read since the last update: never a recording's size a second for a cut slowed below that
		/// </summary>
		[Fact]
		public void SpeedCountsTheBytesReadSinceTheLastUpdate() {
			string sd = Recordings.Copy();
			FunctionManager.ProgressHandler slow = (sender, progress) => Thread.Sleep(15);
			FunctionManager.Progress += slow;
			try {
				MatchCollection speeds = Regex.Matches(Recordings.Capture(() => FunctionManager.ConvertToTS(Load(sd, new CutArea(0, 50)))), @"(\d+) KB/s");
				Assert.NotEmpty(speeds);
				foreach (Match speed in speeds) Assert.True(long.Parse(speed.Groups[1].Value) < new FileInfo(sd).Length / 1024, speed.Value);
			} finally {
				FunctionManager.Progress -= slow;
			}
		} // SpeedCountsTheBytesReadSinceTheLastUpdate

		/// <summary>
		/// An empty recording, a missing recording and an area whose start is not before its end
		/// </summary>
		[Fact]
		public void HarmlessMistakesAreRefusedOrSkipped() {
			string empty = Path.Combine(Path.GetDirectoryName(Recordings.Copy()), "empty.ts");
			File.WriteAllBytes(empty, []);
			Assert.Contains("no segments", Recordings.Capture(() => FunctionManager.ConvertToTS(Load(empty, new CutArea(0, 10)))));
			Assert.False(File.Exists(Path.ChangeExtension(empty, null) + "_cut.ts"));
			string missing = Path.Combine(Path.GetDirectoryName(empty), "missing.ts");
			Assert.Contains("Could not load the file " + missing, Recordings.Capture(() => Program.Main(["cutToTS", missing, "0-10"])));
			string sd = Recordings.Copy();
			Program.Main(["cutF2ToTS", sd, "20-10", "10-10"]);
			Assert.Equal(0, new FileInfo(Path.ChangeExtension(sd, null) + "_cut.ts").Length);
		} // HarmlessMistakesAreRefusedOrSkipped
	} // CutTests
} // namespace
