namespace Torvoto.Obdetor.Commons.Media
{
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

public enum StreamKind
{
	/// <summary>
	/// General is 0 and the default. Values follow declaration order.
	/// </summary>
	General,
	Video,
	Audio,
	Text,
	Chapters,
	Image
}
}
