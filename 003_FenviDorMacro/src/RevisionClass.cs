/*
 * Version parts joined with dots into FullVersion, which sets both the assembly version and the
 * informational version attributes.
 */
using System.Reflection;

[assembly: AssemblyVersion(RevisionClass.FullVersion)]
[assembly: AssemblyInformationalVersion(RevisionClass.FullVersion)]

internal static class RevisionClass {
	public const string Major = "3";
	public const string Minor = "0";
	public const string Build = "15215";
	public const string Revision = "0";

	public const string VersionName = null;
	public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
