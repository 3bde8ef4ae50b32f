/*
 * Filters text-library configuration changes for a switch-change component through its text model.
 * Initialize rejects null info and stores it, then forwards to the base Initialize. Each later
 * change event asks the info for its text model and forwards to the base handler only when that
 * model's source type is NormalText.
 */
#region Imports

using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

#endregion

namespace SwitchChangeRefreshers
{
    internal class SwitchChangeTextRefresher : TextRefresher
    {
        #region Fields

        /// <summary>
        /// Null until Initialize runs; the override depends on it being set.
        /// </summary>
        private SwitchChangeInfo switchChangeInfo;

        #endregion

        #region Public Methods

        /// <summary>
        /// 	TextRefresher 초기화 함수입니다.
        /// </summary>
        /// <param name = "textRefreshable">텍스트 refresh가 될 컴포넌트</param>
        public void Initialize([NotNull]ITextRefreshable textRefreshable, [NotNull]SwitchChangeInfo switchChangeInfo,
            [NotNull]ILanguageConfigurationService languageConfigurationService, [NotNull]ITextLibraryService textLibraryService)
        {
            if (switchChangeInfo == null)
                throw new ArgumentNullException("switchChangeInfo");
            this.switchChangeInfo = switchChangeInfo;

            Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        #endregion

        #region Protected Methods

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // GetTextModel is called on each event, so the current model decides; any other source
            // type skips the refresh.
            if (switchChangeInfo.GetTextModel().SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.NormalText)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }

        #endregion
    }
}
