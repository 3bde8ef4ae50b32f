/*
 * Refreshes switch text when the text library configuration changes, limited to switches whose
 * current text model takes its source from the library. Unlike the other refreshers, it also hands
 * an optional status service to the base constructor. Initialize rejects a null SwitchChangeInfo,
 * stores it, and passes the target and services to the base, after which the handler override uses
 * the stored info to filter events.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Services;
using System;

namespace SwitchChangeTextRefreshers
{
    /// <summary>
    /// クロムを切り替え特殊な文字更新を操作する実装クラス。
    /// </summary>
    internal class SwitchChangeTextRefresher : TextRefresher
    {
        /// <summary>
        /// 切り替えの情報。
        /// </summary>
        private SwitchChangeInfo switchChangeInfo;

        /// <summary>
        /// The status service may be null and is passed straight through; what the base does with
        /// it is not decided here.
        /// </summary>
        public SwitchChangeTextRefresher([NotNull] ILanguageService languageService, [CanBeNull] IStatusService statusService)
            : base(languageService, statusService)
        {
        }

        public void Initialize(
            [NotNull] ITextRefreshable textRefreshable,
            [NotNull] SwitchChangeInfo switchChangeInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService
        )
        {
            // Without this check, a null info would surface later as a NullReferenceException
            // inside the change handler.
            if (switchChangeInfo == null)
            {
                throw new ArgumentNullException("switchChangeInfo");
            }

            this.switchChangeInfo = switchChangeInfo;

            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        /// <summary>
        /// テキストライブラリの設定変更のイベント。
        /// </summary>
        /// <param name="sender">イベントの発信元。</param>
        /// <param name="e">追加のイベント。</param>
        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // GetTextModel is read on every event, so the source type current at that moment
            // decides. Only TextLib triggers a refresh.
            if (this.switchChangeInfo.GetTextModel().SwitchChangeTextSourceUsingType == FenviDor.Hmi.Components.Parts.SwitchChangePart.SwitchChangeTextSourceUsingType.TextLib)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }
    }
}
