/*
 * Refreshes a single selector's text when the text library configuration changes, provided the
 * selector takes its text from the library. Initialize rejects a null setting info, keeps it, and
 * then delegates the refreshable target and services to the base TextRefresher. The handler
 * override reads the kept info at each event to choose between forwarding to the base refresh and
 * doing nothing.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using System;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// 単一セレクタより応答する文字制御の実装クラス。
    /// </summary>
    public class SingleSelectorTextRefresher : TextRefresher
    {
        /// <summary>
        /// Only the language service goes to the base here; the selector settings arrive later
        /// through Initialize.
        /// </summary>
        public SingleSelectorTextRefresher([NotNull] ILanguageService languageService)
            : base(languageService)
        {
        }

        /// <summary>
        /// 単一セレクタの設定情報。
        /// </summary>
        private SingleSelectorSettingInfo selectorSettingInfo;

        public void Initialize(
            [NotNull] ITextRefreshable textRefreshable, 
            [NotNull] SingleSelectorSettingInfo selectorSettingInfo, 
            [NotNull] ILanguageConfigurationService languageConfigurationService, 
            [NotNull] ITextLibraryService textLibraryService
        )
        {
            if (selectorSettingInfo == null)
            {
                throw new ArgumentNullException("selectorSettingInfo");
            }

            // The field is assigned ahead of base.Initialize, so it is ready before the base
            // receives the refreshable target and services.
            this.selectorSettingInfo = selectorSettingInfo;

            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        /// <summary>
        /// テキストライブラリの設定変更のイベント。
        /// </summary>
        /// <param name="sender">イベントの発信元。</param>
        /// <param name="e">追加のイベント。</param>
        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Only selectors whose text source is TextLib are refreshed. Other source types
            // ignore the change.
            if (selectorSettingInfo.TextSourceUsingType == SingleSelectorTextSourceType.TextLib)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }
    }
}
