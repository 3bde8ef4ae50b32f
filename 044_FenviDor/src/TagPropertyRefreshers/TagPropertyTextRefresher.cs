#region Imports

using System;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;

#endregion

namespace TagPropertyRefreshers
{
    /// <summary>
    /// Refreshes text of a tag property used by a switch, only while that property takes its text
    /// from the text library.
    /// </summary>
    internal class TagPropertyTextRefresher : TextRefresher
    {
        #region Fields

        private ITagPropertyModel tagPropertyInfo;

        #endregion

        #region Constructors

        public TagPropertyTextRefresher([NotNull] ILanguageService languageService, [CanBeNull] IStatusService statusService)
            : base(languageService, statusService)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// 	TextRefresher 초기화 함수입니다.
        /// </summary>
        /// <param name = "textRefreshable">텍스트 refresh가 될 컴포넌트</param>
        /// <param name = "tagPropertyInfo">Switch에 종속적으로 사용된 Tag의 프로퍼티</param>
        public void InitializeWithTagProperty([NotNull]ITextRefreshable textRefreshable, [NotNull]ITagPropertyModel tagPropertyInfo,
            [NotNull]ILanguageConfigurationService languageConfigurationService,
            [NotNull]ITextLibraryService textLibraryService)
        {
            // Checked first so a failed call leaves no partial state.
            if (tagPropertyInfo == null)
                throw new ArgumentNullException("tagPropertyInfo");
            // Assigned before the base Initialize, since the override reads it and would fail on
            // null.
            this.tagPropertyInfo = tagPropertyInfo;

            Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Uses InitializeWithTagProperty, so this field is set only if that method was called
        /// instead of the base Initialize.
        /// </summary>
        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Other text sources skip the refresh so text they supply is not replaced.
            if (tagPropertyInfo.TagTextSourceUsingType == TagTextSourceUsingType.TextLib)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }

        #endregion
    }
}
