/// <summary>
/// Holds version parts as compile-time constants, and FullVersion joins them as
/// Major.Minor.Build.Revision-VersionName, here 1.0.3443.0-Beta.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "1";
    public const string Minor = "0";
    public const string Build = "3443";
    public const string Revision = "0";
    public const string VersionName = "Beta";
    public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision + "-" + VersionName;
}
