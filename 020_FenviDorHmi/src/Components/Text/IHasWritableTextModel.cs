/*
 * Text owner contract: lists its writable text models, annotated never null, and reports whether a
 * common language is used.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Components.Text {
	using Torvoto.Annotations;

	public interface IHasWritableTextModel {
		// 書き込み可能なテキストの一覧を取得します。
		[NotNull]
		IEnumerable<IWritableTextModel> GetWritableTextModels();

		// 共通言語を使用するかを取得する。
		bool IsLanguageIndependent { get; }
	}
}
