/*
 * Four chart directions; LeftToRight is the enum's zero value.
 */
namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	public enum Direction {
		LeftToRight,
		RightToLeft,
		TopToBottom,
		BottomToTop
	}
}
