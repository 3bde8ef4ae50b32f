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

public enum InfoOptions
{
	/// <summary>
	/// Values are implicit, from 0, so declaration order fixes each number.
	/// </summary>
	ShowInInform,
	
	Support,
	
	ShowInSupported,
	
	TypeOfValue,
}
}
