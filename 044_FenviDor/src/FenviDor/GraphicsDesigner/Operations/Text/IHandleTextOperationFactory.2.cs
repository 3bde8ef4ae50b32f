/*
 * Declares a factory that returns a text operation for a design item, language ID and status ID.
 */
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Library.Components;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Text
{
	/// <summary>
	/// テキスト操作生成クラスインターフェイスです。
	/// </summary>
	public interface IHandleTextOperationFactory
	{
		/// <summary>
		/// Callers must be ready for a null result.
		/// </summary>
		[CanBeNull]
		IHandleTextOperation GetOperation([NotNull]DesignItem designItem, int languageId, int statusId);
	}
}
