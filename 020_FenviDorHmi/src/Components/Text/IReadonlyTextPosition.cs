using System.Windows;

namespace FenviDor.Hmi.Components.Text {
	/// <summary>
	///     読み取り専用のテキストの配置情報です。
	/// </summary>
	public interface IReadonlyTextPosition {
		/// <summary>
		///     テキストの水平配置方法を取得します。
		/// </summary>
		HorizontalAlignment HorizontalAlignment { get; }

		/// <summary>
		///     テキストの垂直配置方法を取得します。
		/// </summary>
		VerticalAlignment VerticalAlignment { get; }

		/// <summary>
		///     テキストの配置位置を取得するための余白部分の大きさを取得します。
		/// </summary>
		Thickness Margin { get; }
	}
}
