/*
 * Limits a static text refresher so that text library configuration changes reach the base
 * refresher only while the text's normal info uses the text library. Initialize rejects a null
 * info, stores it, then calls the base three-argument Initialize with the other arguments.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
	/// <summary>
	/// 静的テキスト情報のテキストを更新する機能を実装したクラスです。
	/// </summary>
	public class StaticTextTextRefresher : TextRefresher
	{
		private StaticTextInfo _staticTextInfo;

		/// <summary>
		/// テキストリフレッシャクラスを初期化します。
		/// </summary>
		/// <param name="textRefreshable">リフレッシュ対象</param>
		/// <param name="staticTextInfo">静的テキスト情報</param>
		/// <param name="languageConfigurationService">言語設定情報</param>
		/// <param name="textLibraryService">テキストライブラリ</param>
		public void Initialize([NotNull]ITextRefreshable textRefreshable, [NotNull] StaticTextInfo staticTextInfo, [NotNull] ILanguageConfigurationService languageConfigurationService, [NotNull]ITextLibraryService textLibraryService)
		{
			if (staticTextInfo == null)
				throw new ArgumentNullException("staticTextInfo");

			_staticTextInfo = staticTextInfo;

			Initialize(textRefreshable, languageConfigurationService, textLibraryService);
		}

		protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
		{
			// Only NormalInfo.UsingType decides, and it is read when the event arrives; the rest
			// of StaticTextInfo is not checked here.
			if (_staticTextInfo.NormalInfo.UsingType != StaticTextUsingType.TextLibrary)
				return;

			base.TextLibraryServiceConfigurationsChanged(sender, e);
		}
	}
}
