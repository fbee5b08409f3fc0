using System;

namespace DVR.Basics {
	/// <summary>
	/// Thrown by a cutter when a cut area's cancel was requested
	/// </summary>
	public class ProcessCancelledException : Exception {
	} // ProcessCancelledException
} // namespace
