using System.Security.Permissions;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess
{
	/// <summary>
	/// Textライブラリ置換サービスです。
	/// </summary>
	public interface ITextLibraryItemReplacementService
	{
		/// <summary>
		/// 置換依頼を行います。
		/// </summary>
		/// <param name="askReplacementParameter">置換依頼パラメータ<see cref="AskReplacementParameter"/></param>
		/// <returns>置換結果<see cref="TextLibraryItemReplacementResult"/></returns>
		TextLibraryItemReplacementResult AskReplacement([NotNull] AskReplacementParameter askReplacementParameter);
	}
}
