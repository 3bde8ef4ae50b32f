namespace FenviDor.Hmi.Components.Text {
	using Torvoto.Annotations;
	using FenviDor.Hmi.Font;

	/// <summary>
	///     読み取り専用のテキストモデルアイテムです。
	/// </summary>
	/// <seealso cref="IWritableTextModelItem" />
	public interface IReadonlyTextModelItem : IReadonlyTextPosition {
		/// <summary>
		///     言語IDを取得します。
		/// </summary>
		int LanguageId { get; }

		/// <summary>
		///     テキストを取得します。
		/// </summary>
		[CanBeNull] string Text { get; }

		/// <summary>
		///     フォント情報を取得します。
		/// </summary>
		[NotNull] IReadonlyFont Font { get; }
	}
}
