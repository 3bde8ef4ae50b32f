using System;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Services
{
    /// <summary>
    /// 編集コンポーネント選択サービスです。
    /// </summary>
    public interface IEditSelectionService
    {
        /// <summary>
        /// 選択コンポーネントが変更されたときに発生します。
        /// </summary>
        event EventHandler<EditSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// 引数で指定したコンポーネントが選択されているかどうかを判定します。
        /// </summary>
        /// <param name="component">コンポーネント</param>
        /// <remarks>引数がnull、および、単一選択ではない場合、falseを返します。</remarks>
        /// <returns>選択されているかどうか</returns>
        bool IsComponentSelected(DesignItem component);

        /// <summary>
        /// コンポーネントを選択状態にします。
        /// </summary>
        /// <param name="component">コンポーネント</param>
        void SetSelectedComponent(DesignItem component);

	    /// <summary>
	    /// 選択されているアイテムを取得します。
	    /// </summary>
	    DesignItem SelectedItem { get;}
    }
}
