/*
 * Cursor and window settings of a trend chart: cursor enable flag, visibility and data-area
 * addresses, a colour string, click-move type, title display with a language index and font fit,
 * cursor terms and a label flag.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.TrendChartPart {
	using GraphicsDesigner.Presentation.Media;
	using GraphicsDesigner.Presentation.Shapes;
	using FenviDor.Components.Parts.TrendChartPart;

	public interface ITrendChartCursorWindowModel {
		// カーソルをインスタンスする
		bool IsUseCursor { get; }

		// カーソルビットレジスタ
		IWritableAddress CursorVisibility { get; }

		// カーソル色
		string CursorColor { get; }

		// カーソル移動先
		IWritableAddress CursorDataArea { get; }

		// ウィンドゥ設定を使用する
		bool UseWindowInfo { get; }

		// カーソル移動クリック位置
		CursorMoveType CursorMoveType { get; }

		// トレンドチャートのDisplayを表示する
		bool IsUseDisplayTitle { get; }

		// トレンドチャートのDisplayを表示の言語を使用する
		int DisplayLanguage { get; }

		// Displayを表示Text枠に合わせる
		bool IsUseFontFit { get; }

		/// <summary>
		/// This is a mutable List, so callers can add or remove terms through the getter.
		/// </summary>
		List<TrendChartCursorTermDto> TrendChartCursorTerm { get; }

		// Labelを表示する
		bool IsUseLable { get; }
	}
}
