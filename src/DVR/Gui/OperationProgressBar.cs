using System;

namespace DVR.Gui {
	/// <summary>
	/// The progress bar of the running function; this program has no window, so it writes to standard output
	/// </summary>
	public class OperationProgressBar {
		private static readonly OperationProgressBar mInstance = new OperationProgressBar();

		private EventHandler mCancelled;

		/// <summary>
		/// Returns the progress bar
		/// </summary>
		public static OperationProgressBar Instance {
			get {
				return mInstance;
			}
		} // Instance

		/// <summary>
		/// Shows the speed of the running function
		/// </summary>
		public void SetSpeed(double kbPerSecond) {
			Console.WriteLine(kbPerSecond.ToString("0") + " KB/s");
		} // SetSpeed

		/// <summary>
		/// Cancels the running function
		/// </summary>
		public void Cancel() {
			mCancelled?.Invoke(this, EventArgs.Empty);
		} // Cancel

		/// <summary>
		/// Fired when the user cancels the running function
		/// </summary>
		public event EventHandler Cancelled {
			add {
				lock (this) {
					mCancelled = (EventHandler) Delegate.Combine(mCancelled, value);
				}
			}
			remove {
				lock (this) {
					mCancelled = (EventHandler) Delegate.Remove(mCancelled, value);
				}
			}
		} // Cancelled
	} // OperationProgressBar
} // namespace
