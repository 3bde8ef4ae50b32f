/*
 * Read-only tag settings for a switch part: text source kind, language and position options, a
 * text library Guid, horizontal and vertical position models, per-status tag states and a graphics
 * animation. IsAllowSettingDifferentPosition is the only settable member.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty {
	public interface ITagPropertyModel {

		TagTextSourceUsingType TagTextSourceUsingType { get; }

		bool IsLanguageIndependent { get; }

		bool IsAllowSettingDifferentPosition { get; set; }

		// テキストライブラリID
		Guid TextLibId { get; }

		ITagHorizontalPositionModel TagHorizontalPosition { get; }

		ITagVerticalPositionModel TagVerticalPosition { get; }

		IEnumerable<ITagStateModel> TagStateInfos { get; }

		// ステータスID指定でステータス情報を取得
		// 引数statusId：ステータスID，返却値：ステータス情報
		[NotNull]
		ITagStateModel GetItemById( int statusId );

		IReadonlyGraphicsAnimation GraphicsAnimation { get; }

		bool IsDecisionTagOverflow { get; }
	}
}
