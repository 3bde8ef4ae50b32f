using System;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Services
{
    /// <summary>
    /// 編集時に使用する任意の選択を管理する
    /// </summary>
    public interface IEditSelectionService
    {
        /// <summary>
        /// 選択ステータス変更のイベント
        /// </summary>
        event EventHandler<EditSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// 部品の選択状態があるかどうかを判断する
        /// </summary>
        /// <param name="component">部品。点検が行われている</param>
        /// <returns>選択した部品の場合trueを返す、そうして場合falseを返します</returns>
        bool IsComponentSelected(DesignItem component);

        /// <summary>
        /// 選択された部品を設定する
        /// </summary>
        /// <param name="component">部品オブジェクトを設定する必要が</param>
        void SetSelectedComponent(DesignItem component);

        /// <summary>
        /// 現在選択中の部品オブジェクト
        /// </summary>
        DesignItem SelectedItem { get; }
    }
}
