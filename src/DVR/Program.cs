using System;
using System.IO;
using System.Text.RegularExpressions;
using DVR.Basics;
using DVR.Function;
using DVR.Gui;
using DVR.Projects;
using Devices;
using Exporting;
using Timelines;

namespace DVR {
	/// <summary>
	/// The command-line start of every job
	/// </summary>
	public static class Program {

		/// <summary>
		/// Loads the recordings with their cut areas and runs the command on them; returns 1 for an unknown command
		/// </summary>
		public static int Main(string[] args) {
			string command = args.Length > 0 ? args[0] : "";
			if (command == "preview" && args.Length == 3) {
				Console.WriteLine(FunctionManager.Preview(new VideoTrack(args[1]), new Timestamp(long.Parse(args[2]))));
				return 0;
			}
			VideoTrackList tracks = VideoTrackList.Instance;
			tracks.Clear();
			for (int i = 1; i < args.Length; i++) {
				Match area = Regex.Match(args[i], @"^(\d+)-(\d+)$");
				if (area.Success && tracks.Count > 0) {
					tracks[tracks.Count - 1].CutAreaHandling.CutAreas.Add(new CutArea(long.Parse(area.Groups[1].Value), long.Parse(area.Groups[2].Value)));
				} else {
					tracks.Add(new VideoTrack(args[i]));
				}
			}
			if (tracks.Count == 0) return Usage();
			FunctionManager.OpenProgress += OnOpenProgress;
			Console.CancelKeyPress += OnCancelKeyPress;
			int result = Run(command, tracks);
			FunctionManager.OpenProgress -= OnOpenProgress;
			Console.CancelKeyPress -= OnCancelKeyPress;
			if (FunctionManager.Cancelled) Console.WriteLine("The function was cancelled.");
			return result;
		} // Main

		/// <summary>
		/// Runs the command on the tracks; returns 1 for an unknown command
		/// </summary>
		private static int Run(string command, VideoTrackList tracks) {
			switch (command) {
				case "ts":
					FunctionManager.ConvertToTS(tracks);
					return 0;
				case "m2ts":
					FunctionManager.ConvertToM2TS(tracks);
					return 0;
				case "device":
					FunctionManager.CutDevice(tracks);
					return 0;
				case "demux":
					FunctionManager.Demux(tracks);
					return 0;
				case "errors":
					FunctionManager.ScanErrors(tracks);
					return 0;
				case "ads":
					Console.WriteLine(FunctionManager.ScanAdvertising(tracks));
					return 0;
				case "formatchanges":
					foreach (VideoTrack track in tracks) {
						Console.WriteLine(track.VisibleFileName + " " + FunctionManager.HasFormatChanges(track));
					}
					return 0;
			}
			FunctionCutBase[] functions = { new DeviceCopy(), new DeviceStream(), new DeviceExport(), new FileExport(), new AreaCut() };
			FunctionCutBase function = Array.Find(functions, candidate => candidate.Name == command);
			if (function == null) return Usage();
			function.OutputDirectory = Path.GetDirectoryName(Path.GetFullPath(tracks[0].FileName));
			if (function.Setup(tracks)) {
				FunctionManager.RaiseOpenProgress(function);
				function.Run();
				function.Done();
			}
			return 0;
		} // Run

		/// <summary>
		/// Prints the usage and returns 1
		/// </summary>
		private static int Usage() {
			Console.WriteLine("usage: dvr COMMAND RECORDING [START-END]... [RECORDING [START-END]...]...");
			Console.WriteLine("       dvr preview RECORDING FRAME");
			Console.WriteLine("COMMAND: ts, m2ts, device, demux, errors, ads, formatchanges, cutToTS, cutDSR300toTS, cutF2ToTS, cutF1ToTS, \"ts to m2ts\"");
			return 1;
		} // Usage

		/// <summary>
		/// Shows which function works on which track: this program's progress display
		/// </summary>
		private static void OnOpenProgress(object sender, EventArgs e) {
			FunctionBase function = (FunctionBase) sender;
			Console.WriteLine(function.VideoTrack == null ? function.Name : function.Name + " " + function.VideoTrack.VisibleFileName);
		} // OnOpenProgress

		/// <summary>
		/// Cancels the running function on Ctrl+C; the program goes on
		/// </summary>
		private static void OnCancelKeyPress(object sender, ConsoleCancelEventArgs e) {
			e.Cancel = true;
			FunctionManager.Cancelled = true;
			OperationProgressBar.Instance.Cancel();
		} // OnCancelKeyPress
	} // Program
} // namespace
