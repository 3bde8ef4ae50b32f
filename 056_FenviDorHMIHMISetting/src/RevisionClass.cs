/*
 * Sets the assembly's product, company, trademark, neutral culture and GUID attributes.
 * RevisionClass holds the version parts as string constants.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyProduct("FenviDor")]
[assembly: AssemblyCompany("TORVOTO Engineering Team")]
[assembly: AssemblyTrademark("TORVOTO")]
[assembly: AssemblyCulture("")]
[assembly: Guid("60BE918A-BE73-4F08-81A2-B3E87D9199AE")]

internal static class RevisionClass
{
  public const string Major = "3";
  public const string Minor = "0";
  public const string Build = "15215";
  public const string Revision = "0";
  public const string VersionName = null;
  /// <summary>
  /// Constant concatenation happens at compile time, giving "3.0.15215.0".
  /// </summary>
  public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
