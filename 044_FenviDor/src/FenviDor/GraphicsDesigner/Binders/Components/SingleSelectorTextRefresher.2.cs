/*
 * Limits a single selector text refresher so that text library configuration changes reach the
 * base refresher only while the selector's text source is the text library. Initialize rejects a
 * null setting info and stores it before calling the base three-argument Initialize with the other
 * arguments. The handler reads the stored setting on every notification.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	/// <summary>
	/// シングルセレクタテキスト情報のテキストを更新する機能を実装したクラスです。
	/// </summary>
	public class SingleSelectorTextRefresher : TextRefresher
	{
		private SingleSelectorSettingInfo _singleSelectorSettingInfo;

		/// <summary>
		/// テキストリフレッシャクラスを初期化します。
		/// </summary>
		/// <param name="textRefreshable">リフレッシュ対象</param>
		/// <param name="selectorSettingInfo">シングルセレクタ設定情報</param>
		/// <param name="languageConfigurationService">言語設定情報</param>
		/// <param name="textLibraryService">テキストライブラリ</param>
		public void Initialize([NotNull]ITextRefreshable textRefreshable, [NotNull] SingleSelectorSettingInfo selectorSettingInfo, [NotNull] ILanguageConfigurationService languageConfigurationService, [NotNull]ITextLibraryService textLibraryService)
		{
			if (selectorSettingInfo == null)
				throw new ArgumentNullException("selectorSettingInfo");

			_singleSelectorSettingInfo = selectorSettingInfo;

			Initialize(textRefreshable, languageConfigurationService, textLibraryService);
		}

		protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
		{
			// Any TextSourceUsingType other than TextLibrary drops the notification here, so this
			// refresher leaves its text unchanged.
			if (_singleSelectorSettingInfo.TextSourceUsingType != SingleSelectorTextSourceType.TextLibrary)
				return;

			base.TextLibraryServiceConfigurationsChanged(sender, e);
		}
	}
}
