/// <summary>
/// 版本信息
/// </summary>
internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";
    /// <summary>
    /// Null, so no version name is set.
    /// </summary>
    public const string VersionName = null;
    /// <summary>
    /// Major, Minor, Build and Revision joined by dots.
    /// </summary>
    public const string FullVersion = "3.0.15215.0";
}
