using System;
using System.Collections.Generic;
using System.IO;
using DVR.Function;
using DVR.Gui;
using DVR.Projects;
using DVR.TS;
using Xunit;

namespace DVR.Tests {
	/// <summary>
	/// The error scan, the link scan and the cancel
	/// </summary>
	public class ScanTests {

		/// <summary>
		/// A changed continuity counter and an overwritten sync byte are listed with their packet numbers; a clean recording has none
		/// </summary>
		[Fact]
		public void ScanErrorsListsTheDamage() {
			string damaged = Recordings.Copy();
			byte[] data = File.ReadAllBytes(damaged);
			List<int> video = new List<int>();
			for (int number = 0; number < data.Length / TSreader.PacketSize; number++) {
				if (TSreader.GetPid(data[(number * TSreader.PacketSize)..((number + 1) * TSreader.PacketSize)]) == 0x100) video.Add(number);
			}
			data[video[20] * TSreader.PacketSize + 3] ^= 0x05;
			data[video[40] * TSreader.PacketSize] = 0;
			File.WriteAllBytes(damaged, data);
			VideoTrackList tracks = new VideoTrackList { new VideoTrack(damaged), new VideoTrack(Recordings.Copy(true)) };
			string output = Recordings.Capture(() => FunctionManager.ScanErrors(tracks));
			Assert.Contains("Packet " + video[20] + ", PID 0x100: continuity counter", output);
			Assert.Contains("Packet " + video[40] + ", PID 0x100: sync byte lost", output);
			Assert.Contains("hd.ts" + Environment.NewLine + "No errors found.", output);
		} // ScanErrorsListsTheDamage

		/// <summary>
		/// The link scan tells of each track and completes, unless the manager is cancelled during the scan
		/// </summary>
		[Fact]
		public void ScanAdvertisingRunsTheLinkScan() {
			VideoTrackList tracks = new VideoTrackList { new VideoTrack(Recordings.Copy()), new VideoTrack(Recordings.Copy(true)) };
			List<VideoTrack> seen = new List<VideoTrack>();
			EventHandler opened = (sender, e) => {
				if (((FunctionBase) sender).VideoTrack != null) seen.Add(((FunctionBase) sender).VideoTrack);
			};
			EventHandler cancel = (sender, e) => FunctionManager.Cancelled = true;
			FunctionManager.OpenProgress += opened;
			try {
				Assert.False(FunctionManager.ScanAdvertising(tracks));
				Assert.Equal(tracks, seen);
				FunctionManager.OpenProgress += cancel;
				Assert.True(FunctionManager.ScanAdvertising(tracks));
			} finally {
				FunctionManager.OpenProgress -= opened;
				FunctionManager.OpenProgress -= cancel;
				FunctionManager.Cancelled = false;
			}
		} // ScanAdvertisingRunsTheLinkScan

		/// <summary>
		/// A cancel raised through the progress bar stops a running cut, and the tracks after it are not cut
		/// </summary>
		[Fact]
		public void CancelStopsARunningCut() {
			long[] lengths = new long[2];
			FunctionManager.ProgressHandler cancel = (sender, progress) => {
				if (progress >= 10) OperationProgressBar.Instance.Cancel();
			};
			for (int run = 0; run < 2; run++) {
				string sd = Recordings.Copy();
				string hd = Recordings.Copy(true);
				VideoTrackList tracks = new VideoTrackList { new VideoTrack(sd), new VideoTrack(hd) };
				tracks[0].CutAreaHandling.CutAreas.Add(new CutArea(0, 50));
				tracks[1].CutAreaHandling.CutAreas.Add(new CutArea(0, 50));
				if (run == 1) FunctionManager.Progress += cancel;
				FunctionManager.ConvertToTS(tracks);
				FunctionManager.Progress -= cancel;
				lengths[run] = new FileInfo(Path.ChangeExtension(sd, null) + "_cut.ts").Length;
				Assert.Equal(run == 0, File.Exists(Path.ChangeExtension(hd, null) + "_cut.ts"));
			}
			Assert.True(lengths[1] > 0 && lengths[1] < lengths[0] / 2);
		} // CancelStopsARunningCut
	} // ScanTests
} // namespace
