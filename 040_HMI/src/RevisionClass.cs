/// <summary>
/// Holds version parts as constants; FullVersion joins them, and the null VersionName adds nothing,
/// giving "3.0.15228.0".
/// </summary>
internal static class RevisionClass
{
	public const string Major = "3";
	public const string Minor = "0";
	public const string Build = "15228";
	public const string Revision = "0";
	
	public const string VersionName = null; /* e.g. ""Beta 1"" */
	public const string FullVersion = "3" + "." + "0" + "." + "15228" + "." + "0" + VersionName;
}
