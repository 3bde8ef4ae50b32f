/*
 * Turns each enabled channel configuration of a sampling channel into a ChartChnPrm reference in a
 * new offset table, keeping their order. The context, id and flag go unchanged to the chart
 * channel builder.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
using System;

namespace ChannelOffsets
{
    static class ChannelOffsetCollector
    {
        public static ChartChnPrmOffsTab CollectChannelOffsets(this object channelData, object context, Guid id, bool flag = false)
        {
            ChartChnPrmOffsTab table = new ChartChnPrmOffsTab();
            foreach (var configure in ((SamplingChannelData)channelData).Configures)
            {
                // Disabled configurations are skipped, so with none enabled the table comes back
                // empty.
                if (!configure.IsUse)
                    continue;
                table.References.Add((ChartChnPrm)ChartChannels.ChartChannelBuilder.BuildChartChannel(configure, context, id, flag));
            }
            return table;
        }
    }
}
