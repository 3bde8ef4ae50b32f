/*
 * Three vertical title alignments; Top is the enum's zero value.
 */
namespace FenviDor.Hmi.Components.Parts.WindowSelectorPart
{
	public enum TitleVerticalAlignment
	{
		Top,
		Center,
		Bottom
	}
}
