using System;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Services
{
	/// <summary>
	/// 選択グループコンポーネントサービスです。
	/// </summary>
	public interface IGroupSelectionService
	{
		/// <summary>
		/// 選択コンポーネントが変更されたときに発生します。
		/// </summary>
		event EventHandler<GroupSelectionChangedEventArgs> SelectionChanged;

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
		/// <param name="bringIntoView">画面外にあるコンポーネントを表示するかどうか</param>
		void SetSelectedComponent(DesignItem component, bool bringIntoView);

		/// <summary>
		/// 選択されているアイテムを取得します。
		/// </summary>
		DesignItem SelectedItem { get; }
	}
}
