/*
 * Sets the assembly and file version and exposes the same version parts as string constants, with
 * VersionName left null.
 */
using System.Reflection;

[assembly: AssemblyVersion("3.0.15215.0")]
[assembly: AssemblyFileVersion("3.0.15215.0")]

internal static class RevisionClass
{
	public const string Major = "3";
	public const string Minor = "0";
	public const string Build = "15215";
	public const string Revision = "0";
	public const string VersionName = null;
	public const string FullVersion = "3.0.15215.0";
}
