/*
 * Channel items of one data source, keyed by an int DataSourceId, unlike the Guid one in
 * ITrendChartChannelModel.
 */
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel {

	public interface ITrendChartDataSourceChannelModel
	{
		// データソース情報
		int DataSourceId { get; }

		// データソースChannel情報
		IEnumerable<ITrendChartChannelItemModel> ChannelItemInfoCollection { get; }
	}
}
