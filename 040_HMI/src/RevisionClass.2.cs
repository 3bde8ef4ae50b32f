/*
 * Holds the version parts as constant strings and joins them into FullVersion, "3.0.15215.0",
 * which is constant, so the assembly version attributes can use it.
 */
#pragma warning disable 1591

internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";

    public const string VersionName = null;

    public const string FullVersion = RevisionClass.Major + "." + RevisionClass.Minor + "." + RevisionClass.Build + "." + RevisionClass.Revision;
} 
#pragma warning restore 1591
