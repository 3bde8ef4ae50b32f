/*
 * Names the three tab frames of a rectangle component. Every property access builds a new
 * TabItemLocationFrame from its fixed name.
 */
using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.Rectangle
{
	public static class RectangleLocationTable
	{
		[NotNull]
		public static TabItemLocationFrame DynamicGraph
		{
			get { return new TabItemLocationFrame("DynamicGraph"); }
		}

		[NotNull]
		public static TabItemLocationFrame Lamp
		{
			get { return new TabItemLocationFrame("Lamp"); }
		}

		[NotNull]
		public static TabItemLocationFrame DisplayInfo
		{
			get { return new TabItemLocationFrame("DisplayInfo"); }
		}
	}
}
