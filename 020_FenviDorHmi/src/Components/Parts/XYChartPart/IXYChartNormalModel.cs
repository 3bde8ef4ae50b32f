/*
 * Normal XY chart settings: a mode box, the number of data points shown, pause and clear-all
 * control addresses with their flags, and cursor visibility and coordinate addresses with a
 * UseCursor flag.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Data;
using FenviDor.Hmi.ModeBox;

namespace FenviDor.Hmi.Components.Parts.XYChartPart {
	public interface IXYChartNormalModel {

		//モードボックス
		IModeBoxModel ModeBoxInfo { get; }

		//チャート表示データ数
		IDataModel DataPoint { get; }

		//一時停止制御使用
		bool UsePauseControl { get; }

		//一時停止制御
		IWritableAddress PauseControlAddress { get; }

		//全クリア制御使用
		bool UseCleanControl { get; }

		//全クリア制御
		IWritableAddress CleanControlAddress { get; }

		//カーソルを使用
		bool UseCursor { get; }

		//カーソルクリア制御
		IWritableAddress CursorVisibilityAddress { get; }

		//カーソル座標
		IWritableAddress CursorCoordinateAddress { get; }
	}
}
