using System.IO;
using DVR.Basics;
using DVR.Function;
using DVR.Projects;
using Xunit;

namespace DVR.Tests {
	/// <summary>
	/// The preview image
	/// </summary>
	public class PreviewTests {

		/// <summary>
		/// A frame inside the recording gives a PNG file; a frame past its end gives ""
		/// </summary>
		[Fact]
		public void PreviewWritesAPngOfAFrameInsideTheRecording() {
			VideoTrack track = new VideoTrack(Recordings.Copy());
			string image = FunctionManager.Preview(track, new Timestamp(10));
			Assert.Equal(new byte[] { 0x89, (byte) 'P', (byte) 'N', (byte) 'G' }, File.ReadAllBytes(image)[..4]);
			Assert.Equal("", FunctionManager.Preview(track, new Timestamp(500)));
		} // PreviewWritesAPngOfAFrameInsideTheRecording
	} // PreviewTests
} // namespace
