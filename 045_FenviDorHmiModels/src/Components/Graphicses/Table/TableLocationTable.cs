/*
 * Holds the three tab frames that name a table's parts in location paths. Providers and checkers
 * append these frames, and TableLocationManager matches them.
 */
#region

using Torvoto.Annotations;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table
{
    public class TableLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame NormalInfo = new TabItemLocationFrame("NormalInfo");

        [NotNull]
        public static TabItemLocationFrame DisplaySettingInfo = new TabItemLocationFrame("DisplaySettingInfo");

		[NotNull]
		public static TabItemLocationFrame ControlSettingInfo = new TabItemLocationFrame("ControlSettingInfo");
	}
}
