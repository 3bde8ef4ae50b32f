using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess
{
    /// <summary>
    /// テキストライブラリの名前などを置き換えるサービスのインターフェース。
    /// </summary>
    public interface ITextLibraryItemReplacementService
    {
        /// <summary>
        /// 名の置き換えを要求する。
        /// </summary>
        /// <param name="askReplacementParameter">置き換えを要求するパラメータ。</param>
        /// <returns>要求の結果を表すパラメータ。</returns>
        TextLibraryItemReplacementResult AskReplacement(
            [NotNull] AskReplacementParameter askReplacementParameter
        );
    }
}
