/// <summary>
/// Version parts kept as constants; FullVersion joins them with dots, giving 3.0.15228.0, since the
/// null VersionName adds nothing.
/// </summary>
internal static class RevisionClass
{
	public const string Major       = "3";
	public const string Minor       = "0";
	public const string Build       = "15228";
	public const string Revision    = "0";
	
	public const string VersionName = null;
	
	public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision + VersionName;
}
