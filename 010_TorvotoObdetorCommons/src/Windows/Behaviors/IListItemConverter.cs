namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
#region using

using System;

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

public interface IListItemConverter
{
	/// <summary>
	/// Takes an item of the master list and returns the matching target item.
	/// </summary>
	object Convert(object masterListItem);
	
	/// <summary>
	/// The reverse mapping, from a target item to a master item.
	/// </summary>
	object ConvertBack(object targetListItem);
}
}
