/*
 * Channel source of a trend chart: a data source sequence number and Guid, hidden-register flag
 * and address, per-source channel groups, and the number of lines shown per screen.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartChannel {
	using System;
	using FenviDor.Components.Parts.TrendChartPart;

	public interface ITrendChartChannelModel {
		// データソース情報
		int DataSourceSeqId { get; }

		// データソース情報
		Guid DataSourceId { get; }

		// "隠しレジスタ情報を使用する
		bool UseHiddenReg { get; }

		// データソースChannel情報のコレクション
		IEnumerable<ITrendChartDataSourceChannelModel> DataSourceChannelInfoCollection { get; }

		// "隠しレジスタ情報を使用する
		IWritableAddress ChannelHiddenAddress { get; }

		// 一画面表示本数
		int EachPipeNum { get; }
	}
}
