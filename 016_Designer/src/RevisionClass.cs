/*
 * Sets the assembly metadata, exposes internal types to the test assembly and declares Japanese as
 * the neutral resource language. The version is built from string constants, for example
 * 3.0.15215.0.
 */
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;

[assembly: AssemblyCompany("TorvotoSystems")]
[assembly: AssemblyVersion(RevisionClass.FullVersion)]
[assembly: AssemblyCopyright("Copyright © TorvotoSystems 2012-2015")]
[assembly: AssemblyTrademark("TorvotoFlameworks™")]

[assembly: InternalsVisibleTo("FenviDor.HMI.Designer.Tests")]
[assembly: NeutralResourcesLanguage("ja")]

internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";

    public const string VersionName = null;

    /// <summary>
    /// Concatenating constants keeps this a compile-time constant, which an attribute argument such
    /// as AssemblyVersion requires.
    /// </summary>
    public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
