/*
 * Declares three fallback options, ReturnUnsetValue 0 through ReturnFallbackValue 2.
 */
namespace Torvoto.Obdetor.Commons.Windows.Converters
{
public enum FallbackBehavior
{
	ReturnUnsetValue,
	ReturnOriginalValue,
	ReturnFallbackValue,
}
}
