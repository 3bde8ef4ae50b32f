/*
 * Binds a text refresher to static text settings. Initialize rejects null settings and stores them
 * before passing the component and services to the base Initialize. The overridden change handler
 * then checks NormalInfo on each text-library configuration event and calls the base handler only
 * for the TextLib using type.
 */
#region Imports

using System;
using Torvoto.Annotations;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    /// <summary>
    /// Refreshes static text on text-library changes only while its using type is the text library.
    /// </summary>
    public class StaticTextTextRefresher : TextRefresher
    {
        #region Fields

        /// <summary>
        /// Null until Initialize runs; read by the change handler on every event.
        /// </summary>
        private StaticTextInfo staticTextInfo;

        #endregion

        #region Public Methods

        /// <summary>
        /// 	TextRefresher 초기화 함수입니다.
        /// </summary>
        /// <param name = "textRefreshable">텍스트 refresh가 될 컴포넌트</param>
        public void Initialize([NotNull]ITextRefreshable textRefreshable, [NotNull]StaticTextInfo staticTextInfo,
            [NotNull]ILanguageConfigurationService languageConfigurationService, [NotNull]ITextLibraryService textLibraryService)
        {
            if (staticTextInfo == null)
                throw new ArgumentNullException("staticTextInfo");
            this.staticTextInfo = staticTextInfo;

            Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        #endregion

        #region Protected Methods

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Checked per event rather than cached, so changing the using type after Initialize
            // takes effect on the next event.
            if (staticTextInfo.NormalInfo.UsingType == StaticTextUsingType.TextLib)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }

        #endregion
    }
}
