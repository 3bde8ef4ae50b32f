/// <summary>
/// Contains information about the current build.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";
    public const string VersionName = null;
    
    /// <summary>
    /// Built at compile time from the four parts, giving "3.0.15215.0" here.
    /// </summary>
    public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
