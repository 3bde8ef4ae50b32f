/*
 * Defines version constants and stamps the assembly version with their concatenation.
 */
using System.Reflection;

[assembly: AssemblyVersion(RevisionClass.FullVersion)]

internal static class RevisionClass {
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";

    public const string VersionName = null;

    /// <summary>
    /// This yields "3.0.15215.0", which is a compile-time constant, as AssemblyVersion requires.
    /// </summary>
    public const string FullVersion = Major + "." + Minor +
                                      ".15215" +
                                      ".0";
}
