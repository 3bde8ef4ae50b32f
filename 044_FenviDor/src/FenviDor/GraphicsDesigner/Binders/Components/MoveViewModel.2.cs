/*
 * Backs a move part in the graphics designer gallery with read-only display text and a size limit.
 * RefreshText reads the current language and status from the services and uses language 1 for
 * language-independent tags. It clears Text when the language id or the status is out of range;
 * otherwise it resolves the text through the tag property model for that status. RefreshSize
 * derives the size limit from the same tag property model and its graphics animation.
 */
using System;
using System.Linq;
using System.Windows;

using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Binders.Gallery;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Services;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	/// <summary>
	/// 移动部件のViewModel
	/// </summary>
	public sealed class MoveViewModel : ReadonlyTextGalleryViewModel<Move, MoveInfo>
	{
		readonly ILanguageConfigurationService languageConfigService;
		readonly ITextLibraryService textLibraryService;
		readonly ILanguageService languageService;
		readonly IStatusService statusService;
		readonly ITagPropertyModel tagPropertyModel;
		
		/// <summary>
		/// ComponentResourceKeyを取得する
		/// </summary>
		/// <returns>ComponentResourceKeyのインスタンス</returns>
		protected override ComponentResourceKey GetComponentResourceKey()
		{
			return BinderResources.MoveStyleKey;
		}

		/// <summary>
		/// 文字列を更新する
		/// </summary>
		public override void RefreshText()
		{
			// 表示言語を取得する
			var languageId = languageService.CurrentLanguageId;
			// Language ids count from 1, so with three configured languages id 3 passes and id 4
			// clears the text.
			if (languageId > languageConfigService.Configurations.Count)
			{
				Text = null;
				return;
			}

			// 言語に依存しない場合は最初の言語を使用する
			if (Model.Tag.IsLanguageIndependent)
			{
				languageId = 1;
			}

			// 表示状態を取得する
			var currentStatusId = statusService.CurrentStatusId;

			// 表示情報取得
			if (Model.Tag.Statuses.All(t => t.Id != currentStatusId))
			{
				// Reached when no tag status has the current id, which includes a tag with no
				// statuses.
				Text = null;
				return;
			}
			
			// 表示テキスト取得
			Text = EffectiveTextManager.GetReadonlyText(new TagWritableTextModelAdapter(tagPropertyModel, currentStatusId), languageId, languageConfigService, textLibraryService);
		}

		/// <summary>
		/// サイズを更新する
		/// </summary>
		public override void RefreshSize()
		{
			SizeLimt = ComponentSizeLimtFactory.CreateForTag(tagPropertyModel, tagPropertyModel.GraphicsAnimation, languageConfigService, textLibraryService);
		}

		public override void Dispose()
		{
			// The text refresher is released first, then the base class disposes.
			textRefresher.Dispose();
			base.Dispose();
		}
	}
}
