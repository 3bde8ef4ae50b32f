// 以下信息可通过修改下列属性集来控制
// 与程序集关联的信息。
[assembly: System.Reflection.AssemblyVersion("3.0.15215.0")]

internal static class RevisionClass {
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";

    public const string VersionName = null;
    
    /// <summary>
    /// This value is a literal, so it must be edited by hand to match the parts above and
    /// AssemblyVersion.
    /// </summary>
    public const string FullVersion = "3.0.15215.0";
}
