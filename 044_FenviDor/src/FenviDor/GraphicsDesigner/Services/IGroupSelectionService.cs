using ICSharpCode.WpfDesign;
using System;

namespace FenviDor.GraphicsDesigner.Services
{
    /// <summary>
    /// 組み立て、作図を管理する
    /// </summary>
    public interface IGroupSelectionService
    {
        /// <summary>
        /// 選択ステータス変更のイベント
        /// </summary>
        event EventHandler<GroupSelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// 部品部品かどうかを判断する処理する
        /// </summary>
        /// <param name="component">確認目的部品</param>
        /// <returns>選択した部品の場合true、そうではない場合falseを返します</returns>
        bool IsComponentSelected(DesignItem component);

        /// <summary>
        /// 部品の組み立てを設定する
        /// </summary>
        /// <param name="component">設定項目の部品オブジェクト</param>
        /// <param name="bringIntoView">設定されていて、見やすい</param>
        void SetSelectedComponent(DesignItem component, bool bringIntoView);

        /// <summary>
        /// 現在選択中の部品オブジェクト
        /// </summary>
        DesignItem SelectedItem { get; }
    }
}
