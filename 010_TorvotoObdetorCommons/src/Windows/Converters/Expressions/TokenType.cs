namespace Torvoto.Obdetor.Commons.Windows.Converters.Expressions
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

enum TokenType
{
	/// <summary>
	/// No access modifier makes this internal, visible only in this assembly.
	/// </summary>
	Symbol,
	Number,
	String,
	Word
}
}
