/*
 * Declares three update options: UpdateTarget 0, UpdateSource 1, ValidateWithoutUpdate 2.
 */
namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
public enum BindingUpdateMode
{
	UpdateTarget,
	UpdateSource,
	ValidateWithoutUpdate,
}
}
