using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartNormal {
	using GraphicsDesigner.Presentation.Shapes;

	// トレンドチャート詳細情報
	public interface ITrendChartNormalModel {
		//一時停止を使用するビットアドレス情報
		IWritableAddress PauseAddress { get; }

		//カーソルを使用する
		bool IsUseCursor { get; }

		//カーソルビットレジスタ
		IWritableAddress CursorVisibility { get; }

		//カーソル移動先
		IWritableAddress CursorDataArea { get; }

		//ズームを使用する
		bool IsUseZoom { get; }

		// レジスタ制御
		bool IsRegisterControlZoom { get; }

		// レジスタ制御
		IWritableAddress RegisterControlZoom { get; }

		// トレンドチャートの時間スパンを設定する
		bool IsTimeSpan { get; }

		// トレンドチャートの時間スパンを設定する
		ValuesType TimeSpanType { get; }

		// トレンドチャートの時間スパンを設定するアドレス
		IWritableAddress TimeSpanAddress { get; }

		// ブラウザ情報を使用する
		bool UseBrowserReg { get; }

		// ブラウザ情報アドレス
		IWritableAddress BrowserAddress { get; }

		// 表示種類
		TrendChartDisplayType DisplayType { get; }

		// ヒストリファイルアドレス
		INewAddress HistoryFileAddress { get; }
	}
}
