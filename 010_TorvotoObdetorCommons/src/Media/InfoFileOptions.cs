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

public enum InfoFileOptions
{
	/// <summary>
	/// Single-bit values that can be combined with |. Without [Flags], ToString of a combination
	/// prints the number.
	/// </summary>
	FileOption_Nothing = 0,
	FileOption_NoRecursive = 0x01,
	FileOption_CloseAll = 0x02,
	FileOption_Max = 0x04,
}
}
