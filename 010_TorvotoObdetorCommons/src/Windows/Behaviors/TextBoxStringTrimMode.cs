/*
 * Declares four trim options, None 0 through End 3, in order.
 */
namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
public enum TextBoxStringTrimMode
{
	None,
	Both,
	Start,
	End,
}
}
