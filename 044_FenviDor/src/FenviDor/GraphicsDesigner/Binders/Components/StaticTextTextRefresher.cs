/*
 * Refreshes static text when the text library configuration changes, but only if its normal-state
 * info says the text comes from the library. Initialize throws on a null StaticTextInfo, stores
 * it, and then delegates the remaining setup to the base TextRefresher. The handler override
 * checks the stored info on every event and either forwards to the base refresh or ignores the
 * change.
 */
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using System;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// 静止字（テキスト）より応答する文字制御の実装クラス。
    /// </summary>
    public class StaticTextTextRefresher : TextRefresher
    {
        public StaticTextTextRefresher([NotNull] ILanguageService languageService)
            : base(languageService)
        {
        }

        #region フィールド

        /// <summary>
        /// 静止字（テキスト）の情報。
        /// </summary>
        private StaticTextInfo staticTextInfo;

        #endregion

        #region メソッド

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="textRefreshable">文字更新が可能なインスタンス。</param>
        /// <param name="staticTextInfo">静止字（テキスト）の情報のインスタンス。</param>
        /// <param name="languageConfigurationService">言語設定情報を取得するサービス。</param>
        /// <param name="textLibraryService">テキストライブラリのサービス。</param>
        public void Initialize(
            [NotNull] ITextRefreshable textRefreshable, 
            [NotNull] StaticTextInfo staticTextInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService
        )
        {
            // Only this argument is checked here; the other [NotNull] arguments are passed to the
            // base without being checked by this method.
            if (staticTextInfo == null)
            {
                throw new ArgumentNullException("staticTextInfo");
            }

            this.staticTextInfo = staticTextInfo;

            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        /// <summary>
        /// テキストライブラリの設定変更のイベント。
        /// </summary>
        /// <param name="sender">イベントの発信元。</param>
        /// <param name="e">追加のイベント。</param>
        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // The decision rests on NormalInfo.UsingType alone: TextLib runs the base refresh, and
            // any other value leaves the text untouched by library changes.
            if (this.staticTextInfo.NormalInfo.UsingType == StaticTextUsingType.TextLib)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }

        #endregion
    }
}
