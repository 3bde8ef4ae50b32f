/*
 * Event data that carries the selected design item; the property can still be set after
 * construction.
 */
using System;
using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Services
{
	/// <summary>
	/// 編集コンポーネント選択変更イベント引数クラスです。
	/// </summary>
	public class EditSelectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The NotNull annotation is not checked here, so the argument is stored as given.
		/// </summary>
		public EditSelectionChangedEventArgs([NotNull]DesignItem designItem)
		{
			SelectedDesignItem = designItem;
		}

		/// <summary>
		/// 選択されたデザインアイテムを取得または設定します。
		/// </summary>
		[NotNull]
		public DesignItem SelectedDesignItem { get; set; }
	}
}
