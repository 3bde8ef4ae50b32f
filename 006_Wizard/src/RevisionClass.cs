#region Using directives

using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

#endregion

[assembly: CLSCompliant(true)]
[assembly: AssemblyCompany("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCopyright("Copyright 2012")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// This sets the default COM visibility of types in the assembly to invisible.
// If you need to expose a type to COM, use [ComVisible(true)] on that type.
[assembly: ComVisible(false)]

// The assembly version has following format :
//
// Major.Minor.Build.Revision

[assembly: AssemblyVersion("3.0.15215.0")]

/// <summary>
/// Version parts repeated as constants; they match AssemblyVersion above and must be changed
/// together with it.
/// </summary>
internal static class RevisionClass
{
    public const string Major = "3";
    public const string Minor = "0";
    public const string Build = "15215";
    public const string Revision = "0";
    /// <summary>
    /// No version name is set; code reading it receives null.
    /// </summary>
    public const string VersionName = null;
    public const string FullVersion = "3.0.15215.0";
}
