/// <summary>
/// Version parts kept as string constants; FullVersion matches Major, Minor, Build and Revision
/// joined with dots, and VersionName is null.
/// </summary>
internal static class RevisionClass
{
    public const  string Major = "3";
    public const  string Minor = "0";
    public const  string Build = "15228";
    public const  string Revision = "0";
    
        public const  string VersionName = null;
            public const  string FullVersion = "3.0.15228.0";
}
