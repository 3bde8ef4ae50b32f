/*
 * Names the tab frames that address a polyline's parts. Every access returns a new
 * TabItemLocationFrame named after its property, so matching one relies on TabItemLocationFrame's
 * == comparison rather than on shared instances.
 */
namespace FenviDor.Hmi.Models.Components.Graphicses.PolyLine {
	using FenviDor.Locating;
	using Torvoto.Annotations;

	public static class PolyLineLocationTable {
		[NotNull]
		public static TabItemLocationFrame NormalInfo => new TabItemLocationFrame(nameof(NormalInfo));

		[NotNull]
		public static TabItemLocationFrame DynamicGraph => new TabItemLocationFrame(nameof(DynamicGraph));

		[NotNull]
		public static TabItemLocationFrame Lamp => new TabItemLocationFrame(nameof(Lamp));

		[NotNull]
		public static TabItemLocationFrame DisplayInfo => new TabItemLocationFrame(nameof(DisplayInfo));
	}
}
