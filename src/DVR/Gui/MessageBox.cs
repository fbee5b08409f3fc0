using System;

namespace DVR.Gui {
	/// <summary>
	/// Shows messages; this program has no window, so they go to standard output
	/// </summary>
	public static class MessageBox {
		private static string mExceptionText;

		/// <summary>
		/// Returns the exception text that the next message shows under its text
		/// </summary>
		public static string ExceptionText {
			get {
				return mExceptionText;
			}
			set {
				mExceptionText = value;
			}
		} // ExceptionText

		/// <summary>
		/// Writes the caption and the text (and the exception text, which is cleared)
		/// </summary>
		public static void Show(string text, string caption) {
			Console.WriteLine(caption);
			Console.WriteLine(text);
			if (!string.IsNullOrEmpty(mExceptionText)) Console.WriteLine(mExceptionText);
			mExceptionText = null;
		} // Show
	} // MessageBox
} // namespace
