/*
 * Internal enum of eleven value kinds, Unknown 0 through Decimal 10.
 */
namespace Torvoto.Obdetor.Commons.Windows.Converters.Expressions.Nodes
{
enum NodeValueType
{
	Unknown,
	Null,
	String,
	Boolean,
	Byte,
	Int16,
	Int32,
	Int64,
	Single,
	Double,
	Decimal
}
}
