/*
 * Refreshes a switch tag's text, letting text-library configuration changes through to the base
 * TextRefresher only when the tag's text source is TextLib. Unlike the parameterless sibling
 * refreshers, it is built with a language service and an optional status service. Setup goes
 * through Initialize2, which stores the tag property model and then calls base.Initialize. The
 * change handler reads that model, so Initialize2 must come first.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;

namespace SwitchTagTextRefreshers
{
    internal class SwitchTagTextRefresher : TextRefresher
    {
        private ITagPropertyModel _TagPropertyInfo;

        /// <summary>
        /// Both services go straight to the base constructor. statusService may be null, and this
        /// class never touches it.
        /// </summary>
        public SwitchTagTextRefresher([NotNull] ILanguageService languageService, [CanBeNull] IStatusService statusService)
            : base(languageService, statusService)
        {
        }

        public void Initialize2([NotNull] ITextRefreshable textRefreshable,
            [NotNull] ITagPropertyModel tagPropertyInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService,
            [NotNull] ITextLibraryService textLibraryService)
        {
            // Only the tag model is null-checked here. The other arguments are handed to
            // base.Initialize unchecked.
            if (tagPropertyInfo == null)
                throw new ArgumentNullException("tagPropertyInfo");
            _TagPropertyInfo = tagPropertyInfo;
            base.Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // Tag text refreshes from the library only when its source is TextLib.
            if (_TagPropertyInfo.TagTextSourceUsingType == TagTextSourceUsingType.TextLib)
                base.TextLibraryServiceConfigurationsChanged(sender, e);
        }
    }
}
