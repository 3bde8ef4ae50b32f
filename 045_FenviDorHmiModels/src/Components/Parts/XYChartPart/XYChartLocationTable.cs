/*
 * Shared frames naming the four parts of an XY chart. The address providers, checker and location
 * manager all use these same static instances to build and match location paths.
 */
using Torvoto.Annotations;


namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart
{
	public class XYChartLocationTable
	{
		[NotNull]
		public static FenviDor.Locating.TabItemLocationFrame DisplaySettings = new FenviDor.Locating.TabItemLocationFrame("DisplaySettings");
		[NotNull]
		public static FenviDor.Locating.TabItemLocationFrame NormalInfo = new FenviDor.Locating.TabItemLocationFrame("NormalInfo");
		[NotNull]
		public static FenviDor.Locating.TabItemLocationFrame ChannelInfo = new FenviDor.Locating.TabItemLocationFrame("ChannelInfo");
		[NotNull]
		public static FenviDor.Locating.TabItemLocationFrame ScaleInfo = new FenviDor.Locating.TabItemLocationFrame("ScaleInfo");
	}
}
