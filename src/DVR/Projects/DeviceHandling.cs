namespace DVR.Projects {
	/// <summary>
	/// The device that a function writes for
	/// </summary>
	public class DeviceHandling {
	} // DeviceHandling
} // namespace
