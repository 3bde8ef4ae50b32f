/*
 * Builds a table of chart channel parameters for one trend chart channel. The channel is matched
 * to the first data-source channel whose DataSourceId equals the channel's DataSourceSeqId. Each
 * item of that source marked as in use is mapped to a ChartChnPrm, with b and c passed through
 * unchanged.
 */
namespace TrendChartBuild
{
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;

    internal static class TrendChartOffsetBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ChartChnPrmOffsTab BuildChannelOffsets(this object a, object b, bool c = false)
        {
            // The matcher keeps the channel so the lookup predicate can read its sequence id; the
            // cast throws if a is not a TrendChartChannelModel.
            ChannelMatcher matcher = new ChannelMatcher {
                info = (TrendChartChannelModel) a
            };
            ChartChnPrmOffsTab tab = new ChartChnPrmOffsTab();
            // Only the first matching data source is used; later ones with the same id are
            // ignored.
            TrendChartDataSourceChannelModel model = matcher.info.DataSourceChannelInfoCollection.FirstOrDefault<TrendChartDataSourceChannelModel>(new Func<TrendChartDataSourceChannelModel, bool>(matcher.MatchesDataSource));
            if (model == null)
            {
                // With no matching source the caller gets an empty table, not null.
                return tab;
            }
            foreach (TrendChartChannelItemModel model2 in model.ChannelItemInfoCollection)
            {
                // Items with IsUse false are skipped, and kept items stay in collection order.
                if (IsChannelItemUsed(model2))
                {
                    tab.References.Add((ChartChnPrm) CreateChannelPrm(model2, b, c));
                }
            }
            return tab;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsChannelItemUsed(object a)
        {
            return ((TrendChartChannelItemModel) a).IsUse;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateChannelPrm(object a, object b, bool c)
        {
            return TrendChartBuilder.ChartChannelMapper.ToChartChannelParams(a, b, c);
        }

        private sealed class ChannelMatcher
        {
            public TrendChartChannelModel info;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool MatchesDataSource(TrendChartDataSourceChannelModel t) => 
                (GetDataSourceId(t) == GetDataSourceSeqId(this.info));

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetDataSourceId(object a) => 
                ((TrendChartDataSourceChannelModel) a).DataSourceId;

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static int GetDataSourceSeqId(object a) => 
                ((TrendChartChannelModel) a).DataSourceSeqId;
        }
    }
}
