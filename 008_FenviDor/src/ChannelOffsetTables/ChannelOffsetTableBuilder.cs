/*
 * Builds the register and parameter offset tables for an XY chart's channels. Each method casts
 * its untyped arguments, walks the chart's ChannelSettingInfos in order and adds one entry per
 * setting, made by ChartChannelMapper with the same build context. Table order follows the
 * settings list, and an empty list gives an empty table.
 */
using ChartChannelBuild;

namespace ChannelOffsetTables
{
    internal static class ChannelOffsetTableBuilder
    {
        /// <summary>
        /// The chart must be an XYChartChannelModel and the node an IBuildContext, or the casts
        /// throw InvalidCastException.
        /// </summary>
        public static FenviDor.Build.Common.Structs.ChartChnRegOffsTab BuildRegOffsetTable(this object chart, object node)
        {
            FenviDor.Build.Common.Structs.ChartChnRegOffsTab regOffsetTable = new FenviDor.Build.Common.Structs.ChartChnRegOffsTab();
            foreach (FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting.ChannelSettingModel setting in ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelModel)chart).ChannelSettingInfos)
            {
                // The register entry for one channel setting is appended at the same index the
                // setting has in ChannelSettingInfos.
                regOffsetTable.References.Add(ChartChannelMapper.BuildChannelRegister(setting, (BuildContexts.IBuildContext)node));
            }

            return regOffsetTable;
        }

        /// <summary>
        /// This mirrors BuildRegOffsetTable but maps each setting through BuildChannelParameters,
        /// so the two tables line up index for index.
        /// </summary>
        public static FenviDor.Build.Common.Structs.ChartChnPrmOffsTab BuildPrmOffsetTable(this object chart, object node)
        {
            FenviDor.Build.Common.Structs.ChartChnPrmOffsTab prmOffsetTable = new FenviDor.Build.Common.Structs.ChartChnPrmOffsTab();
            foreach (FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.ChannelSetting.ChannelSettingModel setting in ((FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel.XYChartChannelModel)chart).ChannelSettingInfos)
            {
                prmOffsetTable.References.Add(ChartChannelMapper.BuildChannelParameters(setting, (BuildContexts.IBuildContext)node));
            }

            return prmOffsetTable;
        }
    }
}
