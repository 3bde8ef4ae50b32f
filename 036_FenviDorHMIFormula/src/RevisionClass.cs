/*
 * Sets the assembly and file versions: the four constant parts are joined at compile time into
 * FullVersion, "3.0.15215.0", which both attributes use.
 */
using System.Reflection;

[assembly: AssemblyVersion(RevisionClass.FullVersion)]
[assembly: AssemblyFileVersion(RevisionClass.FullVersion)]
internal static class RevisionClass
{
    public const string Major = "3"; 
    public const string Minor = "0"; 
    public const string Build = "15215"; 
    public const string Revision = "0";

    public const string VersionName = null;
    
    public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
