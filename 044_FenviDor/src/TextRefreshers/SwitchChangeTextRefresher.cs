/*
 * Limits a switch change text refresher so that text library configuration changes reach the base
 * refresher only while the switch's text source is the text library. InitializeSwitchChange, named
 * differently from the base Initialize, rejects a null info, stores it, then calls the base
 * three-argument Initialize.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace TextRefreshers
{
	/// <summary>
	/// 切換え部品情報のテキストを更新する機能を実装したクラスです。
	/// </summary>
	internal class SwitchChangeTextRefresher : TextRefresher
	{
		/// <summary>
		/// Null until InitializeSwitchChange runs, and the handler dereferences it.
		/// </summary>
		private SwitchChangeInfo _switchChangeInfo;

		/// <summary>
		/// テキストリフレッシャクラスを初期化します。
		/// </summary>
		/// <param name="textRefreshable">リフレッシュ対象</param>
		/// <param name="switchChangeInfo">切換え部品情報</param>
		/// <param name="languageConfigurationService">言語設定情報</param>
		/// <param name="textLibraryService">テキストライブラリ</param>
		public void InitializeSwitchChange([NotNull]ITextRefreshable textRefreshable, [NotNull] SwitchChangeInfo switchChangeInfo, [NotNull] ILanguageConfigurationService languageConfigurationService, [NotNull]ITextLibraryService textLibraryService)
		{
			if (switchChangeInfo == null)
				throw new ArgumentNullException("switchChangeInfo");

			_switchChangeInfo = switchChangeInfo;

			Initialize(textRefreshable, languageConfigurationService, textLibraryService);
		}

		protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
		{
			// GetTextModel is called on every notification, so the text model's current source
			// type decides each time.
			if (_switchChangeInfo.GetTextModel().SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.TextLibrary)
				return;

			base.TextLibraryServiceConfigurationsChanged(sender, e);
		}
	}
}
