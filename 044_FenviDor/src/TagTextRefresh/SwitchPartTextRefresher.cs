/*
 * Binds a text refresher to a switch part's tag property model, so text library configuration
 * changes are passed on only for the default text source type.
 */
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.TextLibrary;
using System;
using System.Runtime.CompilerServices;

namespace TagTextRefresh
{
    internal class SwitchPartTextRefresher : TextRefresher
    {
        /// <summary>
        /// Set only by InitializeWithTagProperty and read by the change handler, so that method
        /// must run before any configuration change is handled.
        /// </summary>
        private ITagPropertyModel _tagPropertyInfo;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeWithTagProperty([NotNull] ITextRefreshable textRefreshable, [NotNull] ITagPropertyModel tagPropertyInfo,
            [NotNull] ILanguageConfigurationService languageConfigurationService, [NotNull] ITextLibraryService textLibraryService)
        {
            if (tagPropertyInfo == null) throw new ArgumentNullException("tagPropertyInfo");
            _tagPropertyInfo = tagPropertyInfo;
            Initialize(textRefreshable, languageConfigurationService, textLibraryService);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void TextLibraryServiceConfigurationsChanged(object sender, EventArgs e)
        {
            // With the enum's default (zero) value the check falls through to the base handler;
            // any other value returns without refreshing.
            if (_tagPropertyInfo.TagTextSourceUsingType != default(TagTextSourceUsingType)) return;
            base.TextLibraryServiceConfigurationsChanged(sender, e);
        }
    }
}
