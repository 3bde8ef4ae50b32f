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

public enum InfoKind
{
	/// <summary>
	/// Values run from 0 in declaration order. Inserting or reordering shifts every later number.
	/// </summary>
	Name,
	Text,
	Measure,
	Options,
	NameText,
	MeasureText,
	Info,
	HowTo		
}
}
