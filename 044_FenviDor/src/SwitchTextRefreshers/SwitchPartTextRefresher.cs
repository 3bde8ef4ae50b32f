/*
 * Gives the switch-part text refresher its tag property model, then runs the base Initialize, and
 * passes text library configuration changes to the base handler only when that model takes its
 * text from the library.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;

namespace SwitchTextRefreshers
{
    internal partial class SwitchPartTextRefresher : TextRefresher
    {
        public void SetUpTagProperty([NotNull] ITextRefreshable textRefreshable, [NotNull] ITagPropertyModel tagPropertyInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService)
        {
            // Only the model is checked here, since it is stored before Initialize; the other
            // arguments go on unchecked.
            if (tagPropertyInfo == null) throw new ArgumentNullException("tagPropertyInfo");
            tagPropertyModel = tagPropertyInfo;
            Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Library changes are ignored for any other text source, so that text is left as it
            // is.
            if (tagPropertyModel.TagTextSourceUsingType == TagTextSourceUsingType.FromLibrary)
            {
                base.TextLibraryServiceConfigurationsChanged(sender, e);
            }
        }
    }
}
