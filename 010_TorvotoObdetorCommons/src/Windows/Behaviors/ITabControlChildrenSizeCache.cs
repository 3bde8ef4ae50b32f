namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
#region using

using System;

using System.Windows;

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

public interface ITabControlChildrenSizeCacheProvider
{
	/// <summary>
	/// Entries are keyed by item type, so all items of one type share one size.
	/// </summary>
	void AddOrReplaceEntry(Type itemType, Size size);
	
	/// <summary>
	/// Returns false when no size is cached for the type.
	/// </summary>
	bool TryGetSize(Type itemType, out Size size);

	void Save();
}

public interface ITabControlChildrenSizeCacheStrategy
{
	/// <summary>
	/// Called per item, so strategies can decide differently for each item.
	/// </summary>
	bool UseCache(object item);
	
	bool UsePreload(object item);
}
}
