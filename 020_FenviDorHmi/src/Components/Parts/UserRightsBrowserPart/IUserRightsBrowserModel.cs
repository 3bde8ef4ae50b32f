using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;

namespace FenviDor.Hmi.Components.Parts.UserRightsBrowserPart {
	using UserRightsBrowserPart.QueryProperty;

	/// <summary>
	/// Groups the query, display condition and normal settings of the user-rights browser.
	/// </summary>
	public interface IUserRightsBrowserModel : IComponentModel, IGraphicModel, IHasComment {
		IUserRightQueryPropertyModel UserRightQueryPropertyInfo { get; }

		// 表示切替条件設定
		IDisplaySettingsWithConditionModel DisplaySettings { get; }

		// 通常設定
		IUserRightsNormalPropertyModel UserRightsNormalPropertyInfo { get; }
	}

	/// <summary>
	/// 権限ブラザ中内容のオーバーブローの制御
	/// </summary>
	public enum ContentOverflowAction {
		/// <summary>
		/// 切れる
		/// </summary>
		Cutoff,
		/// <summary>
		/// スクロール
		/// </summary>
		Scroll
	}

	/// <summary>
	///     マウス動作
	/// </summary>
	public enum MouseActionTypes {
		/// <summary>
		///     クリック
		/// </summary>
		Click = 1,

		/// <summary>
		///     ダブルクリック
		/// </summary>
		DoubleClick = 2
	}

	/// <summary>
	/// Columns or items the user-rights browser can show.
	/// </summary>
	public enum UserRightsTypes {
		/// <summary>
		///     權限行號
		/// </summary>
		RightsNo,
		/// <summary>
		///     ユーザー名
		/// </summary>
		UserName,
		/// <summary>
		///     権限
		/// </summary>
		Permissions,
		/// <summary>
		///     ログアウト
		/// </summary>
		Logout,
		UserDefined,
		Low,
		Middle,
		High
	}
}
