/// <summary>
/// FullVersion is built at compile time from the four parts, for example "3.0.15215.0"; VersionName
/// is null, so code that reads it must allow for null.
/// </summary>
internal static class RevisionClass
{
	/// <summary>The vendor major version number.</summary>
	public const string Major = "3";

	/// <summary>The vendor minor version number.</summary>
	public const string Minor = "0"; 

	/// <summary>The build number.</summary>
	public const string Build = "15215";

	/// <summary>The vendor revision number.</summary>
	public const string Revision = "0";

	/// <summary>The human readable version name.</summary>
	public const string VersionName = null;

	/// <summary>The smart and automatically incremented full version string.</summary>
	public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
