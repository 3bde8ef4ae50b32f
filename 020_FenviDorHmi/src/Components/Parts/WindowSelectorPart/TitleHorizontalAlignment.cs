/*
 * Three horizontal title alignments; Left is the enum's zero value.
 */
namespace FenviDor.Hmi.Components.Parts.WindowSelectorPart
{
	public enum TitleHorizontalAlignment
	{
		Left,
		Center,
		Right
	}
}
