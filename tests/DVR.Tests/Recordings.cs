using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DVR.Tests {
	/// <summary>
	/// Makes the test recordings with ffmpeg, once a run, and reads the outputs with ffmpeg's tools
	/// </summary>
	internal static class Recordings {
		private static readonly string mFolder = Directory.CreateTempSubdirectory("dvr-tests").FullName;
		private static readonly string mSD = Make("sd.ts", "720x576", "mpeg2video");
		private static readonly string mHD = Make("hd.ts", "1280x720", "libx264", "-preset", "ultrafast");

		/// <summary>
		/// Returns a copy of the SD (or HD) recording in a folder of its own
		/// </summary>
		public static string Copy(bool hd = false) {
			string source = hd ? mHD : mSD;
			string path = Path.Combine(Directory.CreateTempSubdirectory("dvr-test").FullName, Path.GetFileName(source));
			File.Copy(source, path);
			return path;
		} // Copy

		/// <summary>
		/// Makes a 2-second recording of 50 frames with a sequence header or IDR every 12 frames
		/// </summary>
		private static string Make(string name, string size, params string[] codec) {
			string path = Path.Combine(mFolder, name);
			Run("ffmpeg", ["-v", "error", "-y", "-f", "lavfi", "-i", "testsrc=size=" + size + ":rate=25", "-f", "lavfi", "-i", "sine=frequency=440:sample_rate=48000",
				"-t", "2", "-c:v", .. codec, "-g", "12", "-c:a", "mp2", "-f", "mpegts", path]);
			return path;
		} // Make

		/// <summary>
		/// Has ffmpeg read the file to its end; asserts that it exits with 0 and returns what it reported
		/// </summary>
		public static string ReadWithFfmpeg(string path) {
			return Run("ffmpeg", ["-v", "error", "-i", path, "-f", "null", "-"]).Errors;
		} // ReadWithFfmpeg

		/// <summary>
		/// Returns the number of video frames in the file
		/// </summary>
		public static int VideoFrames(string path) {
			string output = Run("ffprobe", ["-v", "error", "-select_streams", "v", "-count_packets", "-show_entries", "stream=nb_read_packets", "-of", "csv=p=0", path]).Output;
			return int.Parse(output.Trim().Split('\n')[0].Trim(',', ' ', '\r'));
		} // VideoFrames

		/// <summary>
		/// Runs the program, asserts that it exits with 0 and returns what it wrote
		/// </summary>
		private static (string Output, string Errors) Run(string program, string[] arguments) {
			ProcessStartInfo startInfo = new ProcessStartInfo(program) { RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string argument in arguments) startInfo.ArgumentList.Add(argument);
			using Process process = Process.Start(startInfo);
			Task<string> errors = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.True(process.ExitCode == 0, program + " " + string.Join(" ", arguments) + ": " + errors.Result);
			return (output, errors.Result);
		} // Run

		/// <summary>
		/// Returns what the action writes to standard output
		/// </summary>
		public static string Capture(Action action) {
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try {
				action();
			} finally {
				Console.SetOut(console);
			}
			return output.ToString();
		} // Capture
	} // Recordings
} // namespace
