/*
 * Declares two text source options: DescriptionAttribute 0 and Resource 1.
 */
namespace Torvoto.Obdetor.Commons.Windows.Markup
{
public enum EnumTextSource
{
	DescriptionAttribute,
	
	Resource,
}
}
