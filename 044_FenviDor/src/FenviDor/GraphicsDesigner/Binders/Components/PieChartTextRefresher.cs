/*
 * Refreshes a pie chart's text when the text library configuration changes, filtered by the
 * chart's channel text source. Initialize validates and stores the chart's property info, then
 * passes the refreshable target and both services to the base TextRefresher. The overridden
 * handler consults that stored info on each event and forwards to the base refresh only in the
 * text library case.
 */
using Torvoto.Annotations;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// 円グラフより応答する文字制御の実装クラス。
    /// </summary>
    public class PieChartTextRefresher : TextRefresher
    {
        public PieChartTextRefresher([NotNull] ILanguageService languageService)
            : base(languageService)
        {
        }

        /// <summary>
        /// 円グラフの情報。
        /// </summary>
        private PieChartGraphPropertyInfo pieChartGraphPropertyInfo;

        /// <summary>
        /// This must run before any change event reaches the handler, because the handler
        /// dereferences pieChartGraphPropertyInfo, which stays null until this method sets it.
        /// </summary>
        public void Initialize(
            [NotNull] ITextRefreshable textRefreshable,
            [NotNull] PieChartGraphPropertyInfo pieChartGraphPropertyInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService
            )
        {
            if (pieChartGraphPropertyInfo == null)
            {
                throw new System.ArgumentNullException("pieChartGraphPropertyInfo");
            }

            // The field is set before the base call, so it is already in place if base
            // initialization triggers the handler.
            this.pieChartGraphPropertyInfo = pieChartGraphPropertyInfo;

            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        /// <summary>
        /// テキストライブラリの設定変更のイベント。
        /// </summary>
        /// <param name="sender">イベントの発信元。</param>
        /// <param name="e">追加のイベント。</param>
        protected override void TextLibraryServiceConfigurationsChanged(object sender, System.EventArgs e)
        {
            // Channel captions not taken from the text library (TextLib) skip the base refresh, so text library
            // changes have no effect on them.
            if (pieChartGraphPropertyInfo.ChannelTextUsingType == Hmi.Components.Text.TextUsingType.TextLib)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }
    }
}
