/// <summary>
/// Constant version parts; FullVersion joins them as "3.0.15631.0", and VersionName is null.
/// </summary>
internal static class RevisionClass
{
	public const string Major = "3";
	public const string Minor = "0";
	public const string Build = "15631";
	public const string Revision = "0";

	public const string VersionName = null;

	public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
