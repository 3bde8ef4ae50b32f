/*
 * Declares three origin options: Default 0, Begin 1, End 2.
 */
namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
public enum DataGridEnsureItemSelectedBehaviorSelectedIndexOrigin
{
	Default,
	Begin,
	End,
}
}
