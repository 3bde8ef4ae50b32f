/// <summary>
/// Holds version parts as string constants; FullVersion concatenates them at compile time into
/// "3.0.15215.0", and VersionName is null.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";

    public const string VersionName = null;

    public const string FullVersion = Major + "." + Minor + ".15215" + "." + Revision;
}
