/*
 * Builds the register and parameter offset tables for an XY chart channel. Each extension method
 * casts its first argument to XYChartChannelModel, walks its ChannelSettingInfos in order and adds
 * one entry per setting, made by ChannelConfigBuilder from that setting and the shared dictionary.
 */
using ChannelConfigBuilders;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.XYChartPart.Channel;

namespace ChartOffsetTables
{
    internal static class ChartOffsetBuilder
    {
        /// <summary>
        /// 获取工件的寄存器偏移
        /// </summary>
        public static ChartChnRegOffsTab FillChannelRegOffsTab(this object chartChannelModel, object dictionaryAll)
        {
            var chartChnRegOffsTab = new ChartChnRegOffsTab();
            // A model that isn't an XYChartChannelModel throws InvalidCastException here; a model
            // with no settings gives an empty table.
            foreach (var channelSettingModel in ((XYChartChannelModel)chartChannelModel).ChannelSettingInfos)
            {
                // Entries are added in setting order, so entry n comes from the nth setting.
                chartChnRegOffsTab.References.Add((ChartChnReg)ChannelConfigBuilder.BuildChannelRegister(channelSettingModel, dictionaryAll));
            }
            return chartChnRegOffsTab;
        }

        /// <summary>
        /// 获取工件的参数偏移
        /// </summary>
        public static ChartChnPrmOffsTab FillChannelPrmOffsTab(this object chartChannelModel, object dictionaryAll)
        {
            var chartChnPrmOffsTab = new ChartChnPrmOffsTab();
            // Same walk as the register table, so both tables get one entry per setting in the
            // same order.
            foreach (var channelSettingModel in ((XYChartChannelModel)chartChannelModel).ChannelSettingInfos)
            {
                chartChnPrmOffsTab.References.Add((ChartChnPrm)ChannelConfigBuilder.BuildChannelParams(channelSettingModel, dictionaryAll));
            }
            return chartChnPrmOffsTab;
        }
    }

}
