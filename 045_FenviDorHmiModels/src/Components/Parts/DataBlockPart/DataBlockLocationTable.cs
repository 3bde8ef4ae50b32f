/*
 * Holds the four tab frames that name the sections of a data block in location paths. The address
 * provider and the checker append these frames when they build locations, and the location manager
 * compares incoming frames against them. All three must therefore use these same fields for a path
 * built by one to be resolved by another.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Scale;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DataBlockPart
{
    public class DataBlockLocationTable
    {
        [NotNull]
        public static TabItemLocationFrame DataBlockNormalInfo = new TabItemLocationFrame("DataBlockNormalInfo");

        [NotNull]
        public static TabItemLocationFrame DataBlockChannelInfo = new TabItemLocationFrame("DataBlockChannelInfo");

        [NotNull]
        public static TabItemLocationFrame DataBlockScaleInfo = new TabItemLocationFrame("DataBlockScaleInfo");

        [NotNull]
        public static TabItemLocationFrame DisplaySettings = new TabItemLocationFrame("DisplaySettings");

        public DataBlockLocationTable()
        {

        }
    }
}
