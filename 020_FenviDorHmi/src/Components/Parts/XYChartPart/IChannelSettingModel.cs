/*
 * One XY chart channel: an X address, a Y address with its UseYAddress flag, and minimum and
 * maximum numbers for both axes.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Number;

namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	public interface IChannelSettingModel {

		// X軸によるデータ取得用アドレス
		IWritableAddress XAddress { get; }

		// Y軸によるデータ取得用アドレスを使用する
		bool UseYAddress { get; }

		// Y軸によるデータ取得用アドレス
		IWritableAddress YAddress { get; }

		// X軸値設定最小値
		INumberModel XMinimum { get; }

		// X軸値設定最大値
		INumberModel XMaximum { get; }

		// Y軸値設定最小値
		INumberModel YMinimum { get; }

		// Y軸値設定最大値
		INumberModel YMaximum { get; }
	}
}
