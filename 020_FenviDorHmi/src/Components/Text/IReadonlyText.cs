using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Text {
	using Torvoto.Annotations;

	/// <summary>
	///     読み取り専用の参照可能なテキストです。
	/// </summary>
	/// <seealso cref="IWritableText" />
	public interface IReadonlyText : IReadonlyTextPosition {
		/// <summary>
		///     テキスト表示ステータス番号を取得します。
		/// </summary>
		int StatusId { get; }

		/// <summary>
		///     言語IDを取得します。
		/// </summary>
		int LanguageId { get; }

		/// <summary>
		///     テキストを取得します。
		/// </summary>
		string Text { get; }

		/// <summary>
		///     フォント情報を取得します。
		/// </summary>
		[NotNull]
		IReadonlyFont Font { get; }
	}
}
