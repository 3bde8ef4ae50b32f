/*
 * Refreshes a switch-change part's text, forwarding text-library configuration changes to the base
 * TextRefresher only while the part's text model reports UsingText. Initialize stores the info and
 * then calls the base setup with the remaining arguments. The handler depends on that stored info,
 * so it needs Initialize to have run.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace SwitchChangeTextRefreshers
{
    internal class SwitchChangeTextRefresher : TextRefresher
    {
        private SwitchChangeInfo _switchChangeInfo;

        public void Initialize([NotNull] ITextRefreshable textRefreshable,
            [NotNull] SwitchChangeInfo switchChangeInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService)
        {
            if (switchChangeInfo == null)
                throw new ArgumentNullException("switchChangeInfo");
            _switchChangeInfo = switchChangeInfo;
            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // GetTextModel() is called on every event, so the check follows the model current at
            // that moment rather than the one present at Initialize.
            if (_switchChangeInfo.GetTextModel().SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.UsingText)
                base.TextLibraryServiceConfigurationsChanged(sender, e);
        }
    }
}
