using System;
using System.Collections.Generic;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Font;

namespace FenviDor.Hmi.Components.Text {
	using Torvoto.Annotations;

	/// <summary>
	///     読み取り専用の参照可能なテキストモデルです。
	/// </summary>
	/// <seealso cref="IWritableTextModel" />
	public interface IReadonlyTextModel : IReadonlyTextPosition {
		/// <summary>
		///     テキストの配置方法を取得します。
		/// </summary>
		TextUsingType UsingType { get; }

		/// <summary>
		///     テキストライブラリのテキストリソースIDを取得します。
		/// </summary>
		Guid TextLibraryId { get; }

		/// <summary>
		///     テキストライブラリのテキストステータスIDを取得します。
		/// </summary>
		int TextLibraryStatusId { get; }

		/// <summary>
		///     テキストの個別配置を行うかを示す値を取得します。
		/// </summary>
		bool UsePositionSettingsOfItem { get; }

		/// <summary>
		///     テキストモデルアイテム情報の一覧を取得します。
		/// </summary>
		[NotNull]
		IEnumerable<IReadonlyTextModelItem> Items { get; }

		/// <summary>
		///     指定された言語IDに対応するアイテムを取得します。
		/// </summary>
		/// <param name="languageId">取得するアイテムの言語ID</param>
		/// <returns><paramref name="languageId" />に一致する<see cref="IReadonlyTextModelItem" />または<c>null</c></returns>
		[CanBeNull]
		IReadonlyTextModelItem TryGetTextModelItem(int languageId);
	}
}
