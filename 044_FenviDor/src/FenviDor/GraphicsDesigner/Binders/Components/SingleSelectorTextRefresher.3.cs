/*
 * Refreshes a single-selector part's text, but passes text-library configuration changes on to the
 * base TextRefresher only while the selector's text source type is UsingText. Initialize stores
 * the setting info and then runs the base setup. The override reads that stored info on every
 * change, so Initialize must run before any change reaches it, or the field is still null.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Texts;
using FenviDor.Hmi.TextLibrary;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Components
{
    public class SingleSelectorTextRefresher : TextRefresher
    {
        private SingleSelectorSettingInfo _selectorSettingInfo;

        public void Initialize([NotNull] ITextRefreshable textRefreshable,
            [NotNull] SingleSelectorSettingInfo selectorSettingInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService)
        {
            if (selectorSettingInfo == null)
                throw new ArgumentNullException("selectorSettingInfo");
            _selectorSettingInfo = selectorSettingInfo;
            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Any other source type drops the change here, and the base handler never runs for it.
            if (_selectorSettingInfo.TextSourceUsingType == SingleSelectorTextSourceType.UsingText)
                base.TextLibraryServiceConfigurationsChanged(sender, e);
        }
    }
}
