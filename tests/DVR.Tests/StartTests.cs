using System.IO;
using System.Linq;
using DVR.Basics;
using DVR.Projects;
using Xunit;

namespace DVR.Tests {
	/// <summary>
	/// The start: its command parsing and its commands
	/// </summary>
	public class StartTests {

		/// <summary>
		/// ts: each area reaches the recording before it, and each recording is cut into a file that ffmpeg reads without an error
		/// </summary>
		[Fact]
		public void TsCutsEachRecordingWithItsOwnAreas() {
			string sd = Recordings.Copy();
			string hd = Recordings.Copy(true);
			Assert.Equal(0, Program.Main(["ts", sd, "0-10", hd, "20-30", "35-45"]));
			Assert.Equal(["0-10"], VideoTrackList.Instance[0].CutAreaHandling.CutAreas.Select(area => area.LocationStart + "-" + area.LocationEnd));
			Assert.Equal(["20-30", "35-45"], VideoTrackList.Instance[1].CutAreaHandling.CutAreas.Select(area => area.LocationStart + "-" + area.LocationEnd));
			Assert.Equal("", Recordings.ReadWithFfmpeg(Path.ChangeExtension(sd, null) + "_cut.ts"));
			Assert.Equal("", Recordings.ReadWithFfmpeg(Path.ChangeExtension(hd, null) + "_cut.ts"));
		} // TsCutsEachRecordingWithItsOwnAreas

		/// <summary>
		/// No command, an unknown command or a command without a recording prints the usage and returns 1
		/// </summary>
		[Fact]
		public void WrongCommandsPrintTheUsage() {
			Assert.Contains("usage", Recordings.Capture(() => Assert.Equal(1, Program.Main([]))));
			Assert.Equal(1, Program.Main(["cut", Recordings.Copy()]));
			Assert.Equal(1, Program.Main(["ts"]));
		} // WrongCommandsPrintTheUsage

		/// <summary>
		/// formatchanges tells whether the recording's marker file exists in the settings
		/// </summary>
		[Fact]
		public void FormatChangesFollowTheMarkerFile() {
			string sd = Recordings.Copy();
			string settings = AppSettings.Instance.SettingsDir;
			AppSettings.Instance.SettingsDir = Path.GetDirectoryName(sd);
			try {
				Assert.Equal("sd.ts False", Recordings.Capture(() => Program.Main(["formatchanges", sd])).Trim());
				Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(sd), "mpg-info"));
				File.WriteAllText(Path.Combine(Path.GetDirectoryName(sd), "mpg-info", "sd_formatchanges.txt"), "");
				Assert.Equal("sd.ts True", Recordings.Capture(() => Program.Main(["formatchanges", sd])).Trim());
			} finally {
				AppSettings.Instance.SettingsDir = settings;
			}
		} // FormatChangesFollowTheMarkerFile
	} // StartTests
} // namespace
