namespace DVR.Conversion {
	/// <summary>
	/// Base class of the imports (none is registered)
	/// </summary>
	public abstract class ImportBase {
	} // ImportBase
} // namespace
