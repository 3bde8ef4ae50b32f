namespace Torvoto.Obdetor.Commons.Windows.Controls
{
#region using

using System.Collections.Generic;
using System.Collections;

#region ReSharper

// ReSharper disable CheckNamespace
// ReSharper disable ArrangeTypeMemberModifiers
// ReSharper disable RedundantOverridenMember
// ReSharper disable RedundantOverridablePropertyDeclaration
// ReSharper disable RedundantNameQualifier
// ReSharper disable RedundantThisQualifier
// ReSharper disable once CheckNamespace

#endregion

#endregion

public interface ITreeListNodeModel
{
	/// <summary>
	/// parent is untyped and children come back as a non-generic sequence.
	/// </summary>
	IEnumerable GetChildren(object parent);
	
	/// <summary>
	/// Lets callers test for children without asking for them.
	/// </summary>
	bool HasChildren(object parent);
}
}
