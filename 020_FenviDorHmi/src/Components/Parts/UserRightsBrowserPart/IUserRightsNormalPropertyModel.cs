/*
 * Normal settings of the user rights browser: a label flag, the rights items, a detail-window flag
 * with a window Guid, and browse mode. Each item has a use flag and a title text Guid.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Components.Parts.Recipe.Normal;

namespace FenviDor.Hmi.Components.Parts.UserRightsBrowserPart {
	public interface IUserRightsNormalPropertyModel {
		// 表示Labelを表示
		bool UseLabel { get; }

		// 権限アイテム情報
		IEnumerable<IUserRightsItemModel> UserRightsItems { get; }

		// ディテール窓口を表示するかどうか
		bool UseViewDetailInfo { get; }

		// 對話視窗
		Guid Window { get; }

		// ブラウザ選択モード
		IBrowseMode BrowseMode { get; }
	}

	public interface IUserRightsItemModel {
		// ユーザー権限の使用
		bool IsUse { get; }

		// ユーザー権限のタイトルテキスト
		Guid TitleDescriptionId { get; }
	}
}
