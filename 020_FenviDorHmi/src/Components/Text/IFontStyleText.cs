/*
 * Text contract exposing one read-only bool for font style use.
 */
using System.Windows;

namespace FenviDor.Hmi.Components.Text {
	using Font;

	public interface IFontStyleText {
		// フォントが使われているかどうかを取得する。
		bool UseFontStyle { get; }
	}
}
