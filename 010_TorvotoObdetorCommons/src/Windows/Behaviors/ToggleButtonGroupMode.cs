/*
 * Declares three grouping options: None 0, AtLeastOne 1, AtMostOne 2.
 */
namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
public enum ToggleButtonGroupMode
{
	None,
	AtLeastOne,
	AtMostOne,
}
}
