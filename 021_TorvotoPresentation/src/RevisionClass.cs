/*
 * Sets the assembly's identity attributes and builds both version attributes from the
 * RevisionClass constants. Because they are const strings, they are joined at compile time into
 * 3.0.15215.0.
 */
using System.Reflection;
using System.Resources;
using Torvoto.Annotations;
using Torvoto.Presentation;

[assembly: AssemblyDefaultAlias("Torvoto.Core.Presentation.dll")]
[assembly: AssemblyCopyright("Copyright 2012 Torvoto")]
[assembly: AssemblyProduct("Torvoto Fryderyk")]
[assembly: AssemblyCompany("Torvoto")]
[assembly: AssemblyTrademark("Torvoto")]

[assembly: AssemblyVersion(RevisionClass.Major + "." + RevisionClass.Minor + "." + RevisionClass.Build + "." + RevisionClass.Revision)]
[assembly: AssemblyFileVersion(RevisionClass.Major + "." + RevisionClass.Minor + "." + RevisionClass.Build + "." + RevisionClass.Revision)]

internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";
    public const string VersionName = null;
    /// <summary>
    /// This is a separate literal, so it has to be edited together with the four parts above to
    /// stay equal to their joined value.
    /// </summary>
    public const string FullVersion = "3.0.15215.0";
}
