/*
 * Ties a text refresher to a single selector's settings, so that text-library configuration
 * changes refresh the component only when the selector's text source type is NormalText.
 * Initialize rejects null settings, stores them, then hands the component and services to the base
 * Initialize.
 */
#region Imports

using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public class SingleSelectorTextRefresher : TextRefresher
    {
        #region Fields

        /// <summary>
        /// Null until Initialize runs; the override reads it on every configuration-change event.
        /// </summary>
        private SingleSelectorSettingInfo selectorSettingInfo;

        #endregion

        #region Public Methods

        /// <summary>
        /// 	TextRefresher 초기화 함수입니다.
        /// </summary>
        /// <param name = "textRefreshable">텍스트 refresh가 될 컴포넌트</param>
        public void Initialize([NotNull]ITextRefreshable textRefreshable, [NotNull]SingleSelectorSettingInfo selectorSettingInfo,
            [NotNull]ILanguageConfigurationService languageConfigurationService, [NotNull]ITextLibraryService textLibraryService)
        {
            if (selectorSettingInfo == null)
                throw new ArgumentNullException("selectorSettingInfo");

            this.selectorSettingInfo = selectorSettingInfo;
            Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        #endregion

        #region Protected Methods

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // The source type is read when each event arrives, so a type changed after Initialize
            // applies on the next event; any other type drops the event without a refresh.
            if (selectorSettingInfo.TextSourceUsingType == SingleSelectorTextSourceType.NormalText)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }

        #endregion
    }
}
