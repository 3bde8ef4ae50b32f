#region ReSharper warnings disabling

#region using


#region ReSharper

// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable CheckNamespace
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable SwitchStatementMissingSomeCases
// ReSharper disable RedundantOverridenMember
// ReSharper disable RedundantOverridablePropertyDeclaration
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantThisQualifier
// ReSharper disable CheckNamespace

#endregion

#endregion

#region ReSharper once more

// ReSharper disable PartialTypeWithSinglePart
// ReSharper disable PartialMethodWithSinglePart
// ReSharper disable CheckNamespace
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable SwitchStatementMissingSomeCases
// ReSharper disable RedundantOverridenMember
// ReSharper disable RedundantOverridablePropertyDeclaration
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantThisQualifier
// ReSharper disable CheckNamespace

#endregion

#endregion

using System.Resources;

internal static class RevisionClass
{
	public const string Major = "3";
	public const string Minor = "0";
	public const string Build = "15228";
	public const string Revision = "0";
	
	/// <summary>
	/// A null VersionName is a const too, so readers must handle null.
	/// </summary>
	public const string VersionName = null;
	/// <summary>
	/// Joined consts stay a compile-time constant, "3.0.15228.0". Assemblies using it compile the
	/// value in and must be rebuilt to see changes.
	/// </summary>
	public const string FullVersion = Major + "." + Minor + "." + Build + "." + Revision;
}
