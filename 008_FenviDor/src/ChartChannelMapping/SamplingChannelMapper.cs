/*
 * Turns a sampling channel data object into a ChartChnPrmOffsTab holding one chart channel
 * parameter per in-use configure entry, each built by ChartChannelFactory with the same context,
 * guid and forced flag.
 */
using System;
using ChartChannels;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;

namespace ChartChannelMapping
{
    internal static class SamplingChannelMapper
    {
        /// <summary>
        /// シーケンサ計算処理用データへと変換する
        /// </summary>
        /// <param name="samplingChannelsData">変換対象となるオブジェクト(SamplingChannelData)</param>
        public static ChartChnPrmOffsTab BuildChartChannelParams(this object samplingChannelsData, object context, Guid guid, bool forced = false)
        {
            var samplings = new ChartChnPrmOffsTab();
            // The cast throws InvalidCastException for any other type, and a null argument fails
            // on Configures instead.
            foreach (var item in ((SamplingChannelData) samplingChannelsData).Configures)
            {
                if (!item.IsUse) continue;
                samplings.References.Add(ChartChannelFactory.ToChartChannelParameter(item, context, guid, forced));
            }
            return samplings;
        }
    }
}
