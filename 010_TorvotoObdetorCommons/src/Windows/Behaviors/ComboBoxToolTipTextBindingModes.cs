/*
 * Declares two options: Text valued 0, SelectedItemDisplayMemberPath valued 1.
 */
namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
public enum ComboBoxToolTipTextBindingModes
{
	Text,
	SelectedItemDisplayMemberPath,
}
}
