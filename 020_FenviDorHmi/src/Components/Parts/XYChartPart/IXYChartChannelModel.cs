/*
 * Channels of an XY chart, exposed as IChannelSettingModel entries.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	public interface IXYChartChannelModel {

		//データ取得用アドレス情報リスト
		 IEnumerable<IChannelSettingModel> ChannelSettingInfos { get; }
	}
}
