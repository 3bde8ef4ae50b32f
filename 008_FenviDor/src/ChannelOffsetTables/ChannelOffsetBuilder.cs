/*
 * Builds register and parameter offset tables for a chart data block channel. Both extension
 * methods cast the channel to a DataBlockChannelModel and walk its channel items. Each item is
 * converted through ChartChannelConverter with the caller's context and appended to a new table's
 * reference list.
 */
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel;
using FenviDor.Hmi.Models.Components.Parts.DataBlockPart.Channel.ChannelItem;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;
using ChartChannelMapping;

namespace ChannelOffsetTables
{
    
    internal static class ChannelOffsetBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.ChartChnRegOffsTab BuildRegisterOffsetTable(
            this object channel,
            object context
        )
        {
            // A new table is made on each call, so an empty item collection returns a table with
            // no references.
            var list = new ChartChnRegOffsTab();

            // The channel must be a DataBlockChannelModel or the cast throws InvalidCastException.
            // References are added in collection order, so reference index n matches item n.
            foreach (DataBlockChannelItemModel item in ((DataBlockChannelModel)channel).ChannelItemInfoCollection)
            {
                ((ReferenceList<ChartChnReg>)list).References.Add((ChartChnReg)ChartChannelConverter.ToChartChnReg(item, context));
            }

            return list;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.ChartChnPrmOffsTab BuildParameterOffsetTable(
            this object channel,
            object context
        )
        {
            var list = new ChartChnPrmOffsTab();

            // This is the same walk as the register table, so both tables list the items in the
            // same order.
            foreach (DataBlockChannelItemModel item in ((DataBlockChannelModel)channel).ChannelItemInfoCollection)
            {
                ((ReferenceList<ChartChnPrm>)list).References.Add((ChartChnPrm)ChartChannelConverter.ToChartChnPrm(item, context));
            }

            return list;
        }
    }
}
