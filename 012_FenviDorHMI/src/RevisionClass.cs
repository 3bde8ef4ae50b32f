/// <summary>
/// Holds the version parts as compile-time string constants, with FullVersion joining them in
/// order.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";
    public const string VersionName = null;
    public const string FullVersion = "3.0.15215.0";
}
