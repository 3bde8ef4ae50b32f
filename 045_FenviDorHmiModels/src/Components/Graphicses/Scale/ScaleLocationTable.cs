/*
 * Holds the tab frames that name a scale component's parts in locations. They are single static
 * instances shared by its address provider, checker and location manager.
 */
#region using

using Torvoto.Annotations;
using FenviDor.Locating;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Scale
{
    public class ScaleLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame NormalInfo = new TabItemLocationFrame("NormalInfo");

        [NotNull]
        public static TabItemLocationFrame DisplaySetting = new TabItemLocationFrame("DisplaySetting");
    }
}
