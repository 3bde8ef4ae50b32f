/*
 * Builds the item source for a trend chart's channel list from a multi-binding. It keeps the
 * channel infos whose DataSourceId equals the bound id and pairs each of them with every tag
 * position, yielding ChannelItemInfo objects. Wrong arity or a non-int id returns UnsetValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Components.Parts.TrendChartPart;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    public class TrendChartChannelInfoToChannelsSourceConverter : IMultiValueConverter {
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
            if(values.Length != 4) return DependencyProperty.UnsetValue;
            var channelInfoCollection = values[0] as TrendChartChannelInfoCollection;
            // values[1] must be a boxed int; any other value yields UnsetValue.
            if(!(values[1] is int)) return DependencyProperty.UnsetValue;
            var dataSourceId = (int)values[1];
            var channelTags = values[2] as IEnumerable;

            // With no tag list, a single placeholder index of -1 is used, so each matching info
            // still yields exactly one item.
            var names = channelTags == null ?
                new[] { new Tuple<int, string>(-1, null) } :
                channelTags.Cast<string>()
                    .Select((s, i) => new Tuple<int, string>(i, s));
            if(channelInfoCollection == null) {
                channelInfoCollection = new TrendChartChannelInfoCollection();
            }
            // The query is deferred and runs when the target enumerates it. For example, two
            // matching infos and three tags give six items, with indices 0, 1 and 2 for each info.
            var channelItemInfos =
                from info in channelInfoCollection.Where(t => t.DataSourceId == dataSourceId)
                from tuple in names
                select new ChannelItemInfo {
                    ChannelIndex = tuple.Item1,
                    DataSourceChannelInfo = info
                };
            return channelItemInfos;

        }
    }
}
